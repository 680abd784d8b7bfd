// Part of the ICSharpCode.TextEditor stand-in: hands out one highlighting strategy per mode
// name.
using System.Collections.Generic;

namespace ICSharpCode.TextEditor.Document
{
	public class HighlightingManager
	{
		private static HighlightingManager mManager = new HighlightingManager();
		private Dictionary<string, HighlightingStrategy> mStrategies = new Dictionary<string, HighlightingStrategy>();

		public static HighlightingManager Manager { get { return mManager; } }

		/// <summary>
		/// The provider is ignored here; the real manager loads its syntax modes.
		/// </summary>
		public void AddSyntaxModeFileProvider(FileSyntaxModeProvider provider)
		{
		}

		public HighlightingStrategy FindHighlighter(string name)
		{
			if (!mStrategies.ContainsKey(name))
			{
				mStrategies.Add(name, new HighlightingStrategy());
			}
			return mStrategies[name];
		}
	}
}
