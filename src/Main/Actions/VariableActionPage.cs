using System;
using System.Windows.Forms;

namespace SQLTree.Main.Actions
{
    /// <summary>
    /// Edits the variables of a Global Variables action: one row each with name, type, value and
    /// comment.
    /// </summary>
    public partial class VariableActionPage : ActionPageBase
    {
        protected VariableAction mAction;

        public VariableActionPage(VariableAction action)
        {
            mAction = action;
            InitializeComponent();
            colType.Items.AddRange(VariableInstance.GetAllowedTypeStrings());
        }

        public override void Activate()
        {
            base.Activate();
            dgvVariables.Rows.Clear();
            foreach (VariableInstance vi in mAction.VariableInstances)
            {
                dgvVariables.Rows.Add(vi.Name, vi.TypeString, vi.ValueString, vi.Comment);
            }
        }

        /// <summary>
        /// Rows without a name are left out, a row without a type holds a String, and a value
        /// that does not parse as its type falls back to that type's empty value. Duplicate names
        /// are reported and the action keeps its variables.
        /// </summary>
        public override void Deactivate()
        {
            dgvVariables.EndEdit();
            VariableInstanceCollection edited = new VariableInstanceCollection();
            try
            {
                foreach (DataGridViewRow row in dgvVariables.Rows)
                {
                    string name = CellText(row, colName);
                    if (row.IsNewRow || name == "")
                    {
                        continue;
                    }
                    string type = CellText(row, colType);
                    VariableInstance vi = new VariableInstance(name, type == "" ? typeof(string).Name : type, "", CellText(row, colComment));
                    vi.ValueString = CellText(row, colValue);
                    edited.Add(vi);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, mAction.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                base.Deactivate();
                return;
            }

            string text = edited.WriteToString();
            if (text != mAction.VariableInstances.WriteToString())
            {
                // Clear reports the change to the action; ReadFromString then fills it quietly.
                mAction.VariableInstances.Clear();
                mAction.VariableInstances.ReadFromString(text);
            }
            base.Deactivate();
        }

        private static string CellText(DataGridViewRow row, DataGridViewColumn column)
        {
            object value = row.Cells[column.Index].Value;
            return value == null ? "" : value.ToString();
        }
    }
}
