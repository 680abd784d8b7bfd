/*
 * Edits a setup action's connection settings: server, database, authentication mode and SQL Server
 * credentials. Values are copied from the action when the page is activated, and copied back when
 * it is deactivated or a connection test starts. The credential boxes are enabled only while SQL
 * Server authentication is selected.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace SQLTree.Main.Actions
{
    public partial class SetupActionPage : ActionPageBase
    {
        private SetupAction mAction;

        public SetupActionPage(SetupAction action)
        {
            mAction = action;
            InitializeComponent();
        }

        public override void Activate()
        {
            base.Activate();
            LoadSettings();
        }

        public override void Deactivate()
        {
            SaveSettings();
            base.Deactivate();
        }

        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            // Settings are saved first so the test uses what is in the boxes now. A failure from
            // MakeDataAccessor is shown with its message and source.
            SaveSettings();
            try
            {
                mAction.MakeDataAccessor(null);
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, x.Source, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            MessageBox.Show("Connection successfull", Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Both radio buttons share the same logic, so whichever one raises CheckedChanged, the
        /// credential controls follow the SQL Server button.
        /// </summary>
        private void rbtWindows_CheckedChanged(object sender, EventArgs e)
        {
            lblUserName.Enabled = rbtSQLServer.Checked;
            lblPassword.Enabled = rbtSQLServer.Checked;
            txtUserName.Enabled = rbtSQLServer.Checked;
            txtPassword.Enabled = rbtSQLServer.Checked;
        }

        private void rbtSQLServer_CheckedChanged(object sender, EventArgs e)
        {
            lblUserName.Enabled = rbtSQLServer.Checked;
            lblPassword.Enabled = rbtSQLServer.Checked;
            txtUserName.Enabled = rbtSQLServer.Checked;
            txtPassword.Enabled = rbtSQLServer.Checked;
        }

        private void LoadSettings()
        {
            txtServer.Text = mAction.Server;
            txtDatabase.Text = mAction.Database;
            // Checking one radio button unchecks its sibling in the same group box.
            rbtWindows.Checked = mAction.Mode == SetupAction.AuthenticationMode.Windows;
            rbtSQLServer.Checked = mAction.Mode == SetupAction.AuthenticationMode.SQLServer;
            txtUserName.Text = mAction.UserName;
            txtPassword.Text = mAction.Password;
        }

        private void SaveSettings()
        {
            mAction.Server = txtServer.Text;
            mAction.Database = txtDatabase.Text;
            // Anything other than a checked SQL Server button is saved as Windows.
            mAction.Mode = rbtSQLServer.Checked ? SetupAction.AuthenticationMode.SQLServer : SetupAction.AuthenticationMode.Windows;
            mAction.UserName = txtUserName.Text;
            mAction.Password = txtPassword.Text;
        }
    }
}
