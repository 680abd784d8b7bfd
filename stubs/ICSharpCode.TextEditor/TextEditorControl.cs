// Stand-in for the ICSharpCode.TextEditor code editor control, which no package registry
// serves: a plain editable text box with only the members that the SQLTree pages use.
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
	public class TextEditorControl : TextBox
	{
		private TextDocument mDocument = new TextDocument();
		private bool mbShowEOLMarkers;
		private bool mbShowInvalidLines;
		private bool mbShowLineNumbers;
		private bool mbShowSpaces;
		private bool mbShowTabs;
		private bool mbShowVRuler;
		private int miTabIndent = 4;

		public TextEditorControl()
		{
			Multiline = true;
			AcceptsReturn = true;
			AcceptsTab = true;
			WordWrap = false;
			ScrollBars = ScrollBars.Both;
			Font = new Font(FontFamily.GenericMonospace, 9F);
		}

		public TextDocument Document { get { return mDocument; } }

		/// <summary>
		/// The box holds CRLF line breaks; the text comes back with LF line breaks, so a page can
		/// compare it with its action's text.
		/// </summary>
		public override string Text
		{
			get { return base.Text.Replace("\r\n", "\n"); }
			set { base.Text = value == null ? null : value.Replace("\r\n", "\n").Replace("\n", "\r\n"); }
		}

		public bool ShowEOLMarkers { get { return mbShowEOLMarkers; } set { mbShowEOLMarkers = value; } }
		public bool ShowInvalidLines { get { return mbShowInvalidLines; } set { mbShowInvalidLines = value; } }
		public bool ShowLineNumbers { get { return mbShowLineNumbers; } set { mbShowLineNumbers = value; } }
		public bool ShowSpaces { get { return mbShowSpaces; } set { mbShowSpaces = value; } }
		public bool ShowTabs { get { return mbShowTabs; } set { mbShowTabs = value; } }
		public bool ShowVRuler { get { return mbShowVRuler; } set { mbShowVRuler = value; } }
		public int TabIndent { get { return miTabIndent; } set { miTabIndent = value; } }
	}
}
