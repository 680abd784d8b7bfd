// Part of the ICSharpCode.TextEditor stand-in: names the folder that holds syntax mode files;
// the plain text box reads none of them.
namespace ICSharpCode.TextEditor.Document
{
	public class FileSyntaxModeProvider
	{
		public FileSyntaxModeProvider(string directory)
		{
		}
	}
}
