/*
 * Shows a modal dialog that runs a list of actions through an ExecutionEngine on a background
 * thread. The constructor adds one "Waiting" row per action and subscribes to the engine's events.
 * OnShown starts the worker, whose event callbacks are marshalled onto the UI thread with Invoke,
 * so the worker waits for each update. RunFinished, queued with BeginInvoke, clears the running
 * flag, enables Close and closes the dialog itself for unattended runs. While the flag is set, any
 * attempt to close the form is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SQLTree.Main.Actions;
using SQLTree.Utilities;

namespace SQLTree.Main
{
    /// <summary>
    /// Runs the actions through the engine on a worker thread and shows each action's state and
    /// the messages they post. A failing action asks Abort/Retry/Ignore. Run unattended, the
    /// dialog closes itself when the run ends.
    /// </summary>
    public class ExecuteProgress : Form
    {
        private ExecutionEngine mEngine;
        private IAction[] mActions;
        private bool mbAutoClose;
        /// <summary>
        /// True from OnShown until RunFinished; both writes happen on the UI thread.
        /// </summary>
        private bool mbRunning;
        /// <summary>
        /// One row per action; an action listed twice gets two rows, but only the later one is
        /// updated.
        /// </summary>
        private Dictionary<IAction, ListViewItem> mActionItems = new Dictionary<IAction, ListViewItem>();
        private Dictionary<string, ListViewItem> mMessageItems = new Dictionary<string, ListViewItem>();

        private ListView lvActions;
        private ListView lvMessages;
        private ProgressBar pbProgress;
        private Button btnClose;
        private SplitContainer splitContainer;

        public static DialogResult ShowDialog(IWin32Window owner, ExecutionEngine engine, IAction[] actions)
        {
            // No settings and no auto close: the dialog stays open until the user clicks Close.
            return ShowDialog(owner, engine, actions, null, false);
        }

        /// <summary>
        /// The settings are those the run was started with; unattended runs pass autoClose.
        /// </summary>
        public static DialogResult ShowDialog(IWin32Window owner, ExecutionEngine engine, IAction[] actions, ISettings settings, bool autoClose)
        {
            using (ExecuteProgress progress = new ExecuteProgress(engine, actions, autoClose))
            {
                return owner == null ? progress.ShowDialog() : progress.ShowDialog(owner);
            }
        }

        public ExecuteProgress(ExecutionEngine engine, IAction[] actions, bool autoClose)
        {
            mEngine = engine;
            mActions = actions;
            mbAutoClose = autoClose;
            // Must come first: the action list view is created here.
            InitializeComponent();

            foreach (IAction action in actions)
            {
                ListViewItem item = new ListViewItem(new string[] { action.Name, "Waiting" });
                lvActions.Items.Add(item);
                mActionItems[action] = item;
            }
            // At least 1 so an empty action list still gives a valid range; a successful run then
            // sets Value to 1 and shows a full bar.
            pbProgress.Maximum = Math.Max(1, actions.Length);

            mEngine.ActionStarted += new ExecuteActionDelegate(engine_ActionStarted);
            mEngine.ActionFinished += new ExecuteActionDelegate(engine_ActionFinished);
            mEngine.ActionMessage += new ExecuteActionMessageDelegate(engine_ActionMessage);
            mEngine.ActionError += new ExecuteActionErrorDelegate(engine_ActionError);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Set before the worker starts, so a close attempt in between is already refused.
            mbRunning = true;
            Thread worker = new Thread(new ThreadStart(Run));
            worker.IsBackground = true;
            worker.Start();
        }

        private void Run()
        {
            bool succeeded = false;
            try
            {
                succeeded = mEngine.Execute(mActions);
            }
            catch (Exception ex)
            {
                // An exception escaping Execute is shown as an error row with no action name, and
                // the run counts as not succeeded.
                engine_ActionMessage(mEngine, new ActionMessageEventArgs(null, ActionMessageType.Error, TidBits.GetFullErrorString(ex).TrimEnd(), null));
            }
            // BeginInvoke lets the worker end without waiting for the UI.
            BeginInvoke(new MethodInvoker(delegate { RunFinished(succeeded); }));
        }

        private void RunFinished(bool succeeded)
        {
            mbRunning = false;
            Text = succeeded ? "Execution finished" : "Execution aborted";
            if (succeeded)
            {
                // An aborted run leaves the bar at the number of actions that finished.
                pbProgress.Value = pbProgress.Maximum;
            }
            btnClose.Enabled = true;
            if (mbAutoClose)
            {
                Close();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The dialog stays open while the actions run.
            if (mbRunning)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private void engine_ActionStarted(object sender, ActionEventArgs args)
        {
            // Invoke blocks the worker until the row is updated, keeping the display in step with
            // the engine.
            Invoke(new MethodInvoker(delegate { SetState(args.Action, "Running"); }));
        }

        private void engine_ActionFinished(object sender, ActionEventArgs args)
        {
            Invoke(new MethodInvoker(delegate
            {
                SetState(args.Action, "Done");
                // Capped at Maximum, since ProgressBar throws when Value goes past its range.
                pbProgress.Value = Math.Min(pbProgress.Maximum, pbProgress.Value + 1);
            }));
        }

        private void engine_ActionMessage(object sender, ActionMessageEventArgs args)
        {
            Invoke(new MethodInvoker(delegate { ShowMessage(args); }));
        }

        private void engine_ActionError(object sender, ActionErrorEventArgs args)
        {
            // Invoke is synchronous, so Retry and Ignore are set on args before the engine's
            // QueryError reads them back.
            Invoke(new MethodInvoker(delegate
            {
                SetState(args.Action, "Error");
                DialogResult dr = MessageBox.Show(this, "An error occured during execution of " + args.Action.Name + ":\n\n" + TidBits.GetFullErrorString(args.Exception),
                    args.Exception.Source, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                // Abort leaves both flags false, which the engine takes as aborting the run.
                args.Retry = dr == DialogResult.Retry;
                args.Ignore = dr == DialogResult.Ignore;
                // On Retry the engine runs the action again, so its row returns to Running.
                SetState(args.Action, args.Retry ? "Running" : args.Ignore ? "Ignored" : "Aborted");
            }));
        }

        private void SetState(IAction action, string state)
        {
            if (action != null && mActionItems.ContainsKey(action))
            {
                mActionItems[action].SubItems[1].Text = state;
            }
        }

        /// <summary>
        /// A message with an ID replaces the text of the earlier message of that action with the
        /// same ID.
        /// </summary>
        private void ShowMessage(ActionMessageEventArgs args)
        {
            string actionName = args.Action == null ? "" : args.Action.Name;
            // Only messages with an ID get a key: action ID 7 and message ID "load" give "7|load",
            // and with no action "|load"; messages without an ID always add a row.
            string key = args.ID == null ? null : (args.Action == null ? "" : args.Action.ID.ToString()) + "|" + args.ID;
            if (key != null && mMessageItems.ContainsKey(key))
            {
                ListViewItem existing = mMessageItems[key];
                existing.SubItems[1].Text = args.Type.ToString();
                existing.SubItems[2].Text = OneLine(args.Message);
                return;
            }
            ListViewItem item = new ListViewItem(new string[] { actionName, args.Type.ToString(), OneLine(args.Message) });
            if (args.Type == ActionMessageType.Error)
            {
                item.ForeColor = Color.Red;
            }
            lvMessages.Items.Add(item);
            item.EnsureVisible();
            if (key != null)
            {
                mMessageItems.Add(key, item);
            }
        }

        private static string OneLine(string message)
        {
            // Carriage returns go first, then blank-line breaks become " - " and single breaks
            // spaces: "a\r\n\r\nb\nc" becomes "a - b c". Replacing "\n" first would leave no
            // "\n\n".
            return message == null ? "" : message.Replace("\r", "").Replace("\n\n", " - ").Replace("\n", " ");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.splitContainer = new SplitContainer();
            this.lvActions = new ListView();
            this.lvMessages = new ListView();
            this.pbProgress = new ProgressBar();
            this.btnClose = new Button();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer.Location = new Point(8, 8);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Size = new Size(684, 400);
            this.splitContainer.SplitterDistance = 140;
            this.splitContainer.Panel1.Controls.Add(this.lvActions);
            this.splitContainer.Panel2.Controls.Add(this.lvMessages);
            // 
            // lvActions
            // 
            this.lvActions.Columns.Add("Action", 400);
            this.lvActions.Columns.Add("State", 200);
            this.lvActions.Dock = DockStyle.Fill;
            this.lvActions.FullRowSelect = true;
            this.lvActions.Name = "lvActions";
            this.lvActions.View = View.Details;
            // 
            // lvMessages
            // 
            this.lvMessages.Columns.Add("Action", 150);
            this.lvMessages.Columns.Add("Type", 70);
            this.lvMessages.Columns.Add("Message", 440);
            this.lvMessages.Dock = DockStyle.Fill;
            this.lvMessages.FullRowSelect = true;
            this.lvMessages.Name = "lvMessages";
            this.lvMessages.View = View.Details;
            // 
            // pbProgress
            // 
            this.pbProgress.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pbProgress.Location = new Point(8, 418);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new Size(598, 23);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.Enabled = false;
            this.btnClose.Location = new Point(617, 418);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // ExecuteProgress
            // 
            this.ClientSize = new Size(700, 450);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.btnClose);
            this.Name = "ExecuteProgress";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Executing...";
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
