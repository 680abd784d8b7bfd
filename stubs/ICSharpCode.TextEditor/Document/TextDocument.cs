// Part of the ICSharpCode.TextEditor stand-in: the document behind the editor, which only
// remembers the highlighting strategy it was given.
namespace ICSharpCode.TextEditor.Document
{
	public class TextDocument
	{
		private HighlightingStrategy mHighlightingStrategy;

		public HighlightingStrategy HighlightingStrategy
		{
			get { return mHighlightingStrategy; }
			set { mHighlightingStrategy = value; }
		}
	}
}
