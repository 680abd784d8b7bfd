/*
 * Shows a PlainCodeAction's code in a text editor with C# highlighting, loading the action's code
 * when the page is activated and writing edits back when it is deactivated.
 */
using System.Windows.Forms;

using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;

namespace SQLTree.Main.Actions
{
    public partial class PlainCodeActionPage : ActionPageBase
    {
        protected PlainCodeAction mAction;
        
        public PlainCodeActionPage(
            PlainCodeAction action)
        {
            mAction = action;
            InitializeComponent();

            // Resolved against the executable's folder, so any start directory finds the
            // highlighting files.
            string resourcesPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(Application.StartupPath, "Resources\\"));
            FileSyntaxModeProvider fileSyntaxModeProvider = new FileSyntaxModeProvider(resourcesPath);
            // The folder is registered with the shared highlighting manager before asking it for
            // the "CSharp" highlighter, which is looked up among the loaded syntax modes.
            HighlightingManager.Manager.AddSyntaxModeFileProvider(fileSyntaxModeProvider);
            this.tecCode.Document.HighlightingStrategy = HighlightingManager.Manager.FindHighlighter("CSharp");
        }
        

        public override void Activate()
        {
            base.Activate();
            // Assigns only when the texts differ, so reactivating an unchanged page leaves the
            // editor's text as it is.
            if (this.tecCode.Text != mAction.Code)
            {
                tecCode.Text = mAction.Code;
            }
        }

        public override void Deactivate()
        {
            // Edits are copied into the action before base.Deactivate runs, and only when the text
            // actually changed.
            if (this.tecCode.Text != mAction.Code)
            {
                mAction.Code = tecCode.Text;
            }
            base.Deactivate();
        }
    }
}
