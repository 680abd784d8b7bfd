// Part of the ICSharpCode.TextEditor stand-in: a named highlighting mode; the plain text box
// draws no colours.
namespace ICSharpCode.TextEditor.Document
{
	public class HighlightingStrategy
	{
		private string msName;

		public HighlightingStrategy(string name)
		{
			msName = name;
		}

		public string Name { get { return msName; } }
	}
}
