// Part of the ICSharpCode.TextEditor stand-in: a highlighting mode; the plain text box draws no
// colours.
namespace ICSharpCode.TextEditor.Document
{
	public class HighlightingStrategy
	{
	}
}
