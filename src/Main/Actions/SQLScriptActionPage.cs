/*
 * Editor page for a script action's SQL with SQL highlighting: Activate loads the action's SQL
 * into the editor and Deactivate writes the editor text back, each only when the two differ.
 */
using ICSharpCode.TextEditor.Document;

namespace SQLTree.Main.Actions
{
    public partial class SQLScriptActionPage : ActionPageBase
    {
        protected SQLScriptAction mAction;

        public SQLScriptActionPage(SQLScriptAction action)
        {
            mAction = action;
            // InitializeComponent creates tecSQL, which must exist before its highlighting
            // strategy is set below.
            InitializeComponent();
            this.tecSQL.Document.HighlightingStrategy = HighlightingManager.Manager.FindHighlighter("SQL");
        }

        public override void Activate()
        {
            base.Activate();
            if (this.tecSQL.Text != mAction.SQL)
            {
                tecSQL.Text = mAction.SQL;
            }
        }

        public override void Deactivate()
        {
            if (this.tecSQL.Text != mAction.SQL)
            {
                mAction.SQL = tecSQL.Text;
            }
            base.Deactivate();
        }
    }
}
