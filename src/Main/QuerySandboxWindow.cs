/*
 * Lets the user run SQL typed in an editor against an IDataAccessor and shows the outcome in a
 * grid and a status line. A run first asks the accessor for the result's columns; with none it
 * executes the statement and reports the affected count, otherwise it fetches the raw rows into an
 * untyped table. Errors go to the status line in red. The window owns the accessor and disposes it
 * on close.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SQLTree.Data;
using SQLTree.Utilities;

namespace SQLTree.Main
{
    /// <summary>
    /// A window to type SQL against a setup action's connection and see the rows it returns. A
    /// statement that returns no columns is executed and its row count shown. The accessor is
    /// disposed when the window closes.
    /// </summary>
    public class QuerySandboxWindow : Form
    {
        private IDataAccessor mDataAccessor;

        private ICSharpCode.TextEditor.TextEditorControl tecQuery;
        private Button btnRun;
        private DataGridView dgvResults;
        private Label lblStatus;
        private SplitContainer splitContainer;

        public QuerySandboxWindow(IDataAccessor dataAccessor)
        {
            mDataAccessor = dataAccessor;
            InitializeComponent();
        }

        private void RunQuery()
        {
            string sql = tecQuery.Text;
            try
            {
                // GetDBOColumnInfos takes the text by ref, so it gets a copy and sql stays as
                // typed for the run itself.
                string schemaSql = sql;
                DBOInfo.ColumnInfo[] columns = mDataAccessor.GetDBOColumnInfos(ref schemaSql);
                DataTable table = new DataTable();
                string status;
                if (columns.Length == 0)
                {
                    status = mDataAccessor.Execute(sql) + " rows affected";
                }
                else
                {
                    foreach (DBOInfo.ColumnInfo column in columns)
                    {
                        // Typed object so any raw value fits.
                        table.Columns.Add(column.Name, typeof(object));
                    }
                    object[][] rows = mDataAccessor.GetDataRaw(sql);
                    foreach (object[] row in rows)
                    {
                        table.Rows.Add(row);
                    }
                    status = rows.Length + " rows";
                }
                // For a statement with no columns the empty table replaces the previous results.
                dgvResults.DataSource = table;
                lblStatus.ForeColor = SystemColors.ControlText;
                lblStatus.Text = status;
            }
            catch (Exception ex)
            {
                lblStatus.ForeColor = Color.Red;
                // The grid keeps the previous results on error.
                lblStatus.Text = TidBits.GetFullErrorString(ex).Trim();
            }
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            RunQuery();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            mDataAccessor.Dispose();
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            this.splitContainer = new SplitContainer();
            this.tecQuery = new ICSharpCode.TextEditor.TextEditorControl();
            this.dgvResults = new DataGridView();
            this.btnRun = new Button();
            this.lblStatus = new Label();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer.Location = new Point(8, 8);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Size = new Size(684, 420);
            this.splitContainer.SplitterDistance = 150;
            this.splitContainer.Panel1.Controls.Add(this.tecQuery);
            this.splitContainer.Panel2.Controls.Add(this.dgvResults);
            // 
            // tecQuery
            // 
            this.tecQuery.Dock = DockStyle.Fill;
            this.tecQuery.Name = "tecQuery";
            // 
            // dgvResults
            // 
            this.dgvResults.AllowUserToAddRows = false;
            this.dgvResults.Dock = DockStyle.Fill;
            this.dgvResults.Name = "dgvResults";
            this.dgvResults.ReadOnly = true;
            // 
            // btnRun
            // 
            this.btnRun.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnRun.Location = new Point(617, 436);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new Size(75, 23);
            this.btnRun.Text = "Run";
            this.btnRun.Click += new EventHandler(this.btnRun_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Location = new Point(8, 436);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(600, 23);
            // 
            // QuerySandboxWindow
            // 
            this.ClientSize = new Size(700, 467);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.lblStatus);
            this.Name = "QuerySandboxWindow";
            this.Text = "Query Sandbox";
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
