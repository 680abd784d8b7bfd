// Part of the ICSharpCode.TextEditor stand-in: names the folder that holds syntax mode files.
namespace ICSharpCode.TextEditor.Document
{
	public class FileSyntaxModeProvider
	{
		private string msDirectory;

		public FileSyntaxModeProvider(string directory)
		{
			msDirectory = directory;
		}

		public string Directory { get { return msDirectory; } }
	}
}
