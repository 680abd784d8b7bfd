/*
 * Editor page for a result action's query with SQL highlighting: Activate loads the action's query
 * into the editor and Deactivate writes the editor text back, each only when the two differ.
 */
using ICSharpCode.TextEditor.Document;

namespace SQLTree.Main.Actions
{
    public partial class ResultActionPage : ActionPageBase
    {
        protected ResultAction mAction;

        public ResultActionPage(ResultAction action)
        {
            mAction = action;
            // InitializeComponent creates tecQuery, so the highlighter can only be set after it.
            InitializeComponent();
            this.tecQuery.Document.HighlightingStrategy = HighlightingManager.Manager.FindHighlighter("SQL");
        }

        public override void Activate()
        {
            base.Activate();
            if (this.tecQuery.Text != mAction.Query)
            {
                tecQuery.Text = mAction.Query;
            }
        }

        public override void Deactivate()
        {
            if (this.tecQuery.Text != mAction.Query)
            {
                mAction.Query = tecQuery.Text;
            }
            base.Deactivate();
        }
    }
}
