using System;
using ICSharpCode.TextEditor.Document;

namespace SQLTree.Main.Actions
{
    /// <summary>
    /// Edits what a Code - Modify Column action selects (target, modifier, primary key, data
    /// column, extra columns, clause) and its ChangeValue code.
    /// </summary>
    public partial class ChangeValueCodeActionPage : ActionPageBase
    {
        protected ChangeValueCodeAction mAction;

        public ChangeValueCodeActionPage(ChangeValueCodeAction action)
        {
            mAction = action;
            InitializeComponent();
            this.tecCode.Document.HighlightingStrategy = HighlightingManager.Manager.FindHighlighter("CSharp");
        }

        public override void Activate()
        {
            base.Activate();
            ChangeValueCodeAction.SQLSelectData sql = mAction.SQL;
            txtTarget.Text = sql.Target;
            txtModifier.Text = sql.Modifier;
            txtPrimaryKey.Text = sql.PrimaryKeyData;
            txtDataColumn.Text = sql.DataColumnData;
            txtExtraColumns.Text = String.Join(", ", sql.ExtraColumns);
            txtClause.Text = sql.Clause;
            if (this.tecCode.Text != mAction.Code)
            {
                tecCode.Text = mAction.Code;
            }
        }

        public override void Deactivate()
        {
            ChangeValueCodeAction.SQLSelectData sql = mAction.SQL;
            sql.Target = txtTarget.Text;
            sql.Modifier = txtModifier.Text;
            sql.PrimaryKeyData = txtPrimaryKey.Text;
            sql.DataColumnData = txtDataColumn.Text;
            // The columns are set only when the list changes, since each new array counts as a
            // change of the action.
            if (txtExtraColumns.Text != String.Join(", ", sql.ExtraColumns))
            {
                string[] extra = txtExtraColumns.Text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < extra.Length; i++)
                {
                    extra[i] = extra[i].Trim();
                }
                sql.ExtraColumns = extra;
            }
            sql.Clause = txtClause.Text;
            if (this.tecCode.Text != mAction.Code)
            {
                mAction.Code = tecCode.Text;
            }
            base.Deactivate();
        }
    }
}
