/*
 * Hosts the main window, which edits a tree of actions and runs it. In the TreeView, each node's
 * Tag holds an action object, apart from an untagged Root node. A tab control shows one edit page
 * per opened action, and a combo box lists named configurations of the actions. OnLoad finds
 * action types through plugins, builds the menus, icons and options, and then resets the project
 * or reloads the last one. Edits flow through tree and menu events into action_DataChanged, which
 * marks the project dirty. Projects are saved as XML (Root, Actions, Configurations), and
 * clipboard copies use the same node writer. An open page is deactivated before a save, compile or
 * build, so the page's work is done before the project is used.
 */
namespace SQLTree.Main {
    using System;
    using System.Xml;
    using System.Reflection;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.CSharp;

    using SQLTree.Main.Actions;
    using SQLTree.Utilities;
    using SQLTree.Utilities.Plugins;
    using SQLTree.Main.Resources;
	using System.IO;

    /// <summary>
    /// The executable bulk for the main form.  Handles all gui operations, user
    /// interface, and control actions.
    /// </summary>
    public class MainWindow : System.Windows.Forms.Form, IGlobalCommandProvider {
        /// <summary>
        /// Clipboard format under which cut and copy store a node subtree as an XML string. Paste,
        /// paste before and the context-menu state check look for this same name, so both sides
        /// must agree on it.
        /// </summary>
        const string TreeNodeDataFormat = "SQLTree Action";
        /// <summary>
        /// Maps each icon object returned by an action type to its index in imlActionType, and is
        /// filled in OnLoad. Index 0 is the designer's default image, so the first registered icon
        /// gets 1. Add throws if the same Icon instance is registered twice.
        /// </summary>
        Dictionary<Icon, int> mIconIndices = new Dictionary<Icon, int>();
        /// <summary>
        /// Back colour that lastHighlightedNode had before the drag highlight. It is put back when
        /// the highlight moves, the drag leaves the tree or the drop ends.
        /// </summary>
        Color lastHighlightedColor = Color.Black;
        /// <summary>
        /// Unsaved-changes flag. action_DataChanged sets it and appends the star once; Open, Save
        /// and Save As clear it; FormClosing reads it to decide whether to prompt.
        /// </summary>
        bool mbDataChanged;
        bool mbActivated;
        /// <summary>
        /// Action types found by LoadActions in OnLoad. mActionTypeDict indexes them by Name, so
        /// element names in saved or pasted XML can be mapped back to a type. A duplicate Name
        /// makes the dictionary Add throw.
        /// </summary>
        IActionType[] mActionTypes;
        Dictionary<string, IActionType> mActionTypeDict;
        /// <summary>
        /// Path of the current project file, or null for a project that was never saved. Save falls
        /// back to Save As while it is null, and FormClosing uses it to detect a cancelled Save As.
        /// </summary>
        string msFileName;
        ISettings mSettings;
        GlobalOptionManager mGOM;
        /// <summary>
        /// Tab whose page was last activated, kept so a selection change can deactivate it before
        /// the newly selected page is activated.
        /// </summary>
        TabPage mLastTabPage;
        /// <summary>
        /// While true, cboConfiguration_SelectedIndexChanged does nothing. btnSaveConfig_Click sets
        /// it, so that selecting an existing entry by name does not apply that configuration over
        /// the states about to be saved.
        /// </summary>
        bool mbIgnore_cboConfiguration_SelectedIndexChanged;
        /// <summary>
        /// Node under the last left-button press, the drag candidate that MouseMove starts
        /// dragging; null when the press hit empty space.
        /// </summary>
        TreeNode mDragNode;
        TreeNode lastHighlightedNode;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem newActionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem isActiveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ImageList imlActionType;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel tslFileName;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem buildToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem runToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem runSelectedBranchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem runSelectedActionOnlyToolStripMenuItem;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Button btnCloseTab;
        private System.Windows.Forms.TabControl tcPages;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem compileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem encaseInTransactionToolStripMenuItem;
        private System.Windows.Forms.Panel panelX;
        private System.Windows.Forms.Button btnSaveConfig;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TreeView trvActions;
        private System.Windows.Forms.ComboBox cboConfiguration;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutSQLTreeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wikiOnlineToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem makeExecutableToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteBeforeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripSeparator globalCommandsToolStripSeperator;


        //--//--//--//--//--//--//--//--//--//--//--//

        public MainWindow() {
            // Builds the designer controls and wires their events; action types, options and the
            // initial project are set up later in OnLoad.
            InitializeComponent();
        }

        //--//--//--//--//--//--//--//--//--//--//--//

        /// <summary>
        /// Overridden to load options saved through the registry.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            // Base Load handling runs first. Action types are loaded before anything else here,
            // because the New menu, the icons, the option list and the autoload all depend on
            // mActionTypes and mActionTypeDict.
            base.OnLoad (e);
            mActionTypes = LoadActions();
            mActionTypeDict = new Dictionary<string, IActionType>();
            foreach (IActionType at in mActionTypes) {
                mActionTypeDict.Add(at.Name, at);
                // One New submenu entry per type; its Tag carries the type so mi_Click knows what
                // kind of action to create.
                ToolStripMenuItem mi = new ToolStripMenuItem(at.Name);
                mi.Tag = at;
                mi.Click += new EventHandler(mi_Click);
                newActionToolStripMenuItem.DropDownItems.Add(mi);

                // Add icons (n*)

                Icon icoUnselected = at.Icon;
                // Each icon is appended after the existing images, so Count - 1 is its new index.
                // With only the default image present, the first type's icon lands at 1 and its
                // selected icon at 2, and the next type continues at 3.
                if (icoUnselected != null) {
                    imlActionType.Images.Add(icoUnselected);
                    mIconIndices.Add(icoUnselected, imlActionType.Images.Count - 1);
                    mi.Image = icoUnselected.ToBitmap();
                }

                Icon icoSelected = at.IconSelected;
                if (icoSelected != null) {
                    imlActionType.Images.Add(icoSelected);
                    mIconIndices.Add(icoSelected, imlActionType.Images.Count - 1);
                }


                // Add global commands (n*)

                List<IGlobalCommand> igcs = at.GlobalCommands;
                // The Tools separator is shown once any type brings commands. Each command's item
                // reuses the type's selected icon when there is one, and its Tag holds the command
                // for the drop-down and click handlers.
                if (igcs != null && igcs.Count > 0) {
                    globalCommandsToolStripSeperator.Visible = true;
                    foreach (IGlobalCommand igc in igcs) {
                        igc.Provider = this; //Give it identification of who's asking
                        ToolStripMenuItem tsmi = new ToolStripMenuItem(igc.Name);
                        if (icoSelected != null)
                            tsmi.Image = icoSelected.ToBitmap();
                        tsmi.Tag = igc;
                        tsmi.ToolTipText = igc.Description;
                        tsmi.Click += new EventHandler(toolsGlobalCommand_Click);
                        toolsToolStripMenuItem.DropDownItems.Add(tsmi);
                    }
                }
            }

            // Settings live under a key of the current user's registry hive. The startup choice is
            // added first and every type's own options are appended after it, so the manager
            // receives all options in that order.
            mSettings = new RegistrySetting(Microsoft.Win32.Registry.CurrentUser, @"Software\SQLTree");
            //Create options
            List<GlobalOption> options = new List<GlobalOption>();
            GlobalOption.Typed<StartupProjectSource> sps = new GlobalOption.Typed<StartupProjectSource>("General\\Main", "On Startup", StartupProjectSource.New, new GlobalOption.PossibleValue[] {
                new GlobalOption.PossibleValue.Typed<StartupProjectSource>("Create New Project", StartupProjectSource.New),
                new GlobalOption.PossibleValue.Typed<StartupProjectSource>("Load Last Project", StartupProjectSource.LoadLast),
            });
            options.Add(sps);
            foreach (IActionType at in mActionTypes) {
                if (at.GlobalOptions != null) {
                    options.AddRange(at.GlobalOptions);
                }
            }

            // The manager is built from the stored GlobalOptions section, and sps.Value is read
            // only after that. The project is reset before any autoload, so the tree has its root
            // and the combo is empty before loading starts.
            mGOM = new GlobalOptionManager(options, mSettings["GlobalOptions"]);
            //Load options
            ResetProject();
            if (sps.Value == StartupProjectSource.LoadLast) {
                string last = mSettings.GetSetting("LastProject", "");
                // An empty LastProject value means there is no project to reopen. A failed load is
                // shown as a warning, and msFileName is still set to that path afterwards.
                if (last != "") {
                    try {
                        this.LoadFromFile(last);
                    }
                    catch (Exception ex) {
                        MessageBox.Show("Error on autoload of " + last + "\n\n" + ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    msFileName = last;
                    tslFileName.Text = msFileName;
                }
            }
        }

        /// <summary>
        /// Handles the activated event of the form.
        /// </summary>
        protected override void OnActivated(EventArgs e) {
            base.OnActivated(e);
            // The flag records the first activation; no other work is attached to it.
            if (mbActivated == false) {
                mbActivated = true;
                //Nothing to do here yet.
            }
        }

        /// <summary>
        /// Handles the closing event of the form.  It determines if the project
        /// should be saved first, and then executes the save.
        /// </summary>
        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e) {
            //Deactivate current tab to check for any issues and prompt properly.
            TabPage tp = tcPages.SelectedTab;
            if (tp != null) {
                ((ActionPageBase)tp.Controls[0]).Deactivate();
            }


            // There is no prompt when nothing changed. Yes saves in place, or goes through Save As
            // when the project has no file. A dismissed Save As dialog leaves msFileName null and
            // keeps the window open, just as Cancel does.
            if (!mbDataChanged) {
                return;
            }
            DialogResult dr = MessageBox.Show("Save Changes?", "SQLTree", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (dr == DialogResult.Cancel) {
                e.Cancel = true;
                return;
            }
            if (dr == DialogResult.Yes) {
                if (msFileName != null) {
                    saveToolStripMenuItem_Click(saveToolStripMenuItem, EventArgs.Empty);
                }
                else {
                    saveAsToolStripMenuItem_Click(saveAsToolStripMenuItem, EventArgs.Empty);
                    if (msFileName == null) {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handle the double click of the tree, which will expand/collapse nodes or
        /// open/activate an action page.
        /// </summary>
        private void trvActions_DoubleClick(object sender, EventArgs e) {
            // An action already open in a tab is only brought to the front. Otherwise the action's
            // type builds a new page, and the tab's Tag holds the tree node so FindTabPageByNode
            // can find it later. Nodes without an action, such as the root, open nothing.
            TreeNode tn = trvActions.SelectedNode;
            TabPage tpExisting = FindTabPageByNode(tn);
            if (tpExisting != null) {
                tcPages.SelectedTab = tpExisting;
            }
            else {
                if (tn.Tag is IAction) {
                    IAction act = (IAction)tn.Tag;
                    ActionPageBase pg = act.ActionType.CreateNewActionPage(act);
                    pg.Dock = DockStyle.Fill;
                    TabPage tp = new TabPage(act.Name);
                    tp.Tag = tn;
                    tp.Controls.Add(pg);
                    tcPages.TabPages.Add(tp);
                    tcPages.SelectedTab = tp;
					// When this is the only tab, the selection handler is called directly. This
					// activates the page and shows the close button even if the control raised no
					// selection change for the first tab.
					if (tcPages.TabPages.Count == 1) {
						tcPages_SelectedIndexChanged(tcPages, new EventArgs());
					}
                }
            }
        }

        /// <summary>
        /// Allow exit of a tab control if there is a button for it
        /// </summary>
        private void btnCloseTab_Click(object sender, EventArgs e) {
            // The page is deactivated before its tab is removed. Removal moves the selection, and
            // the selection handler then updates page activation and the close button.
            if (tcPages.SelectedTab != null) {
                ActionPageBase pg = (ActionPageBase)tcPages.SelectedTab.Controls[0];
                pg.Deactivate();
                tcPages.TabPages.Remove(tcPages.SelectedTab);
            }
        }

        /// <summary>
        /// Ensures the active/encase context menu states
        /// </summary>
        private void trvActions_AfterSelect(object sender, TreeViewEventArgs e) {
            SetContextMenuEnabledStates(trvActions.SelectedNode);
        }

        /// <summary>
        /// While a label is edited or the tree lacks focus, the node items of the context menu are
        /// disabled. This also keeps shortcuts such as Ctrl+X and Ctrl+V from acting on nodes
        /// during an edit. Entering the tree or finishing an edit restores the states for the
        /// selected node.
        /// </summary>
        private void trvActions_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e) {
            SetContextMenuEnabledStates(null);
        }

        private void trvActions_Enter(object sender, EventArgs e) {
            SetContextMenuEnabledStates(trvActions.SelectedNode);
        }

        private void trvActions_Leave(object sender, EventArgs e) {
            SetContextMenuEnabledStates(null);
        }

        /// <summary>
        /// Ensures the tab name changes if the tree's action is renamed.
        /// </summary>
        private void trvActions_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
            SetContextMenuEnabledStates(trvActions.SelectedNode);
            // A null Label means the edit was cancelled or left the text unchanged, so nothing is
            // renamed. The root has no action and keeps only its node text; for an action, the
            // action takes the new name and any open tab shows it.
            if (e.Label == null) {
                return;
            }

            if (trvActions.SelectedNode == null) {
                return;
            }
            Actions.IAction act = (Actions.IAction)trvActions.SelectedNode.Tag;
            if (act == null) {
                return;
            }
            act.Name = e.Label;
            TabPage tp = FindTabPageByNode(trvActions.SelectedNode);
            if (tp != null) {
                tp.Text = act.Name;
            }
        }

        /// <summary>
        /// Supports key board actions for renaming and activating actions.
        /// </summary>
        private void trvActions_KeyDown(object sender, KeyEventArgs e) {
            // Only nodes carrying an action react. F2 starts in-place renaming, and Enter opens or
            // focuses the node's tab the same way a double-click does.
            if (trvActions.SelectedNode == null) {
                return;
            }
            Actions.IAction act = (Actions.IAction)trvActions.SelectedNode.Tag;
            if (act == null) {
                return;
            }
            if (e.KeyCode == Keys.F2) {
                trvActions.SelectedNode.BeginEdit();
            }
            else if (e.KeyCode == Keys.Enter) {
                trvActions_DoubleClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// Ensures only 1 is active at a time, (de)activates the tab pages when they
        /// lose/gain active status.
        /// </summary>
        private void tcPages_SelectedIndexChanged(object sender, EventArgs e) {
            // Keeps at most one page active: the previously shown page is deactivated before the
            // newly selected one is activated. The close button is visible while at least one tab
            // exists.
            if (mLastTabPage != null) {
                ((ActionPageBase)mLastTabPage.Controls[0]).Deactivate();
            }
            mLastTabPage = tcPages.SelectedTab;
            if (mLastTabPage != null) {
                ((ActionPageBase)mLastTabPage.Controls[0]).Activate();
            }
            btnCloseTab.Visible = tcPages.TabPages.Count != 0;
        }

        /// <summary>
        /// Handles the addition and/or saving of the config dropdown.
        /// </summary>
        private void btnSaveConfig_Click(object sender, EventArgs e) {
            // An empty combo text names no configuration. The flag's existing value is saved and
            // restored in finally, so a nested call leaves it as it was found.
            if (cboConfiguration.Text == null || cboConfiguration.Text == string.Empty) {
                return;
            }
            bool bOldIgnore = mbIgnore_cboConfiguration_SelectedIndexChanged;
            mbIgnore_cboConfiguration_SelectedIndexChanged = true;

            try {
                // A typed name that matches an existing entry selects it, so Set/Add overwrites
                // that configuration; a name with no match creates and lists a new one. Either
                // way, Save receives every action in the tree, inactive ones included.
                SelectItemMatchingText(cboConfiguration);
                List<IAction> actions = GetActionsRecursive(trvActions.Nodes, false);
                if (cboConfiguration.SelectedItem != null) {
                    ActionActiveConfig current = (ActionActiveConfig)cboConfiguration.SelectedItem;
                    current.Save(actions);
                }
                else {
                    ActionActiveConfig current = new ActionActiveConfig(cboConfiguration.Text);
                    current.Save(actions);
                    cboConfiguration.Items.Add(current);
                }
            }
            finally {
                mbIgnore_cboConfiguration_SelectedIndexChanged = bOldIgnore;
            }
        }

        /// <summary>
        /// Handles the changing of the config dropdown
        /// </summary>
        private void cboConfiguration_SelectedIndexChanged(object sender, EventArgs e) {
            if (mbIgnore_cboConfiguration_SelectedIndexChanged) {
                return;
            }
            // Applies the chosen configuration to every action, inactive ones included, and then
            // recolours the nodes to match.
            ActionActiveConfig current = (ActionActiveConfig)cboConfiguration.SelectedItem;
            List<IAction> actions = GetActionsRecursive(trvActions.Nodes, false);
            current.Apply(actions);
            // Update GUI
            UpdateTreeNodeEnabledStates();
        }

        /// <summary>
        /// Greys out the tree nodes of inactive actions.
        /// </summary>
        private void UpdateTreeNodeEnabledStates() {
            // Untagged nodes such as the root stay black. Actions are black when active and gray
            // when not, which is the same rule used when nodes are read from XML or toggled.
            List<TreeNode> tns = GetNodesRecursive(trvActions.Nodes);
            foreach (TreeNode tn in tns) {
                IAction act = (IAction)tn.Tag;
                tn.ForeColor = act == null || act.Active ? Color.Black : Color.Gray;
            }
        }

//--//--//--//--//--//--//--//--//--//--//--//

        /// <summary>
        /// Handles the opening of the context menu, which needs to determine states
        /// of the menu items.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e) {
            TreeNode tn = trvActions.SelectedNode;
            SetContextMenuEnabledStates(tn);
        }

        /// <summary>
        /// Adds a new action of the clicked item's type as the last child of the selected node and
        /// names it after the type. It then marks the project changed, registers the action with
        /// every configuration in the combo, and opens its label for renaming.
        /// </summary>
        private void mi_Click(object sender, EventArgs e) {
            ToolStripMenuItem mi = (ToolStripMenuItem)sender;
            IActionType at = (IActionType)mi.Tag;
            IAction act = at.CreateNewAction();
            act.DataChanged += new EventHandler(action_DataChanged);
            act.Name = at.Name;
            TreeNode tnNew = MakeTreeNodeFromAction(act);
            trvActions.SelectedNode.Nodes.Add(tnNew);
            trvActions.SelectedNode.Expand();
            trvActions.SelectedNode = tnNew;
            action_DataChanged(act, EventArgs.Empty);
            foreach (ActionActiveConfig current in cboConfiguration.Items) {
                current.AddAction(act);
            }

            // Start editting the text of the new node
            tnNew.BeginEdit();
        }

        /// <summary>
        /// Toggles Active on the selected action, then recolours its node, updates the menu check
        /// and marks the project changed. The root, having no action, is ignored.
        /// </summary>
        private void isActiveToolStripMenuItem_Click(object sender, EventArgs e) {
            TreeNode tn = trvActions.SelectedNode;
            if (tn == null) {
                return;
            }
            Actions.IAction act = (Actions.IAction)trvActions.SelectedNode.Tag;
            if (act == null) {
                return;
            }
            act.Active = !act.Active;
            tn.ForeColor = act.Active ? Color.Black : Color.Gray;
            isActiveToolStripMenuItem.Checked = act.Active;
            action_DataChanged(act, EventArgs.Empty);
        }

        /// <summary>
        /// Flips the transaction setting of the selected action and marks the project changed. The
        /// item is visible only for actions whose TransactionsValid is true, as
        /// SetContextMenuEnabledStates arranges.
        /// </summary>
        private void encaseInTransactionToolStripMenuItem_Click(object sender, EventArgs e) {
            TreeNode tn = trvActions.SelectedNode;
            if (tn == null) {
                return;
            }
            Actions.IAction act = (Actions.IAction)trvActions.SelectedNode.Tag;
            if (act == null) {
                return;
            }
            act.EncaseInTransaction = !act.EncaseInTransaction;
            encaseInTransactionToolStripMenuItem.Checked = act.EncaseInTransaction;
            action_DataChanged(act, EventArgs.Empty);
        }

        private void cutToolStripMenuItem_Click(object sender, EventArgs e) {
            TreeNode tn = trvActions.SelectedNode;
            // The untagged top-level root cannot be cut. The subtree is serialized before removal,
            // so the clipboard holds the whole branch, and removing the node takes its children
            // out of the tree as well.
            if ((tn.Tag is IAction) == false && tn.Parent == null) {
                return;
            }
            string clip = MakeActionsToXML(tn);
            Clipboard.SetData(TreeNodeDataFormat, clip);
            tn.Remove();
            // Update GUI
            action_DataChanged(tn.Tag, EventArgs.Empty);
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e) {
            TreeNode tn = trvActions.SelectedNode;
            // The root cannot be copied; any other node's whole branch is copied as XML.
            if ((tn.Tag is IAction) == false && tn.Parent == null) {
                return;
            }
            string clip = MakeActionsToXML(tn);
            Clipboard.SetData(TreeNodeDataFormat, clip);
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e) {
            if (Clipboard.ContainsData(TreeNodeDataFormat) == false) {
                return;
            }
            // Pasted nodes become the last children of the selected node. GetActionsFromXML renews
            // their action ids and attaches icons and change handlers. Pasting into the root is
            // allowed.
            string clip = (string)Clipboard.GetData(TreeNodeDataFormat);
            // Get raw nodes
            List<TreeNode> tns = GetActionsFromXML(clip, true); //We have to renew the ids here otherwise mixups can occur
            // Add nodes
            trvActions.SelectedNode.Nodes.AddRange(tns.ToArray());
            trvActions.SelectedNode.Expand();
            // Update GUI
            action_DataChanged(trvActions.SelectedNode.Tag, EventArgs.Empty);
        }

        private void pasteBeforeToolStripMenuItem_Click(object sender, EventArgs e) {
            if (Clipboard.ContainsData(TreeNodeDataFormat) == false) {
                return;
            }
            string clip = (string)Clipboard.GetData(TreeNodeDataFormat);
            // Get raw nodes
            List<TreeNode> tns = GetActionsFromXML(clip, true); //We have to renew the ids here otherwise mixups can occur
            TreeNode tn = trvActions.SelectedNode;
            // The root has no parent to insert into.
            if (tn.Parent == null) {
                return;
            }
            // Each pasted node goes to the target's index plus its offset, so clipboard order is
            // kept ahead of the target. With the target at index 2 and three pasted nodes, they
            // take 2, 3 and 4, and the target moves to 5.
            int insertAt = tn.Index;
            for (int i = 0; i < tns.Count; ++i) {
                tn.Parent.Nodes.Insert(insertAt + i, tns[i]);
            }
            // Update GUI
            action_DataChanged(tn.Tag, EventArgs.Empty);
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e) {
            // Closes the node's tab, detaches the change handler, removes the node with its
            // subtree and drops the action from each configuration. A new delegate over the same
            // method and instance compares equal, so -= removes the earlier subscription.
            TreeNode tn = trvActions.SelectedNode;
            // If found, attempt to close
            TabPage tpOldPage = FindTabPageByNode(tn);
            if (tpOldPage != null) {
                tcPages.TabPages.Remove(tpOldPage);
            }
            IAction act = (IAction)tn.Tag;
            if (act != null) {
                act.DataChanged -= new EventHandler(action_DataChanged);
            }
            // Remove the tn
            tn.Remove();
            // Update configs and GUI
            action_DataChanged(act, EventArgs.Empty);
            foreach (ActionActiveConfig current in cboConfiguration.Items) {
                current.RemoveAction(act);
            }
        }
        //--//
        private void menuStrip1_MenuActivate(object sender, EventArgs e) {
        }
        //--// File //--//
        private void newToolStripMenuItem_Click(object sender, EventArgs e) {
            // Clearing LastProject stops the next start from reopening the old file when LoadLast
            // is chosen.
            msFileName = null;
            mSettings.SetSetting("LastProject", "");
            tslFileName.Text = "<none>";
            ResetProject();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e) {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.RestoreDirectory = true;
            ofd.Filter = "SQLTree Projects (*.stp)|*.stp|All Files (*.*)|*.*";
            // LastProject is stored before loading, so a later start reopens this file even if
            // this load throws. The dirty flag is cleared once the load returns.
            if (ofd.ShowDialog() == DialogResult.OK) {
                msFileName = ofd.FileName;
                mSettings.SetSetting("LastProject", msFileName);
                tslFileName.Text = msFileName;
                this.LoadFromFile(msFileName);
                mbDataChanged = false;
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e) {
            // With no file name yet, saving is handed to Save As, which may be dismissed and leave
            // everything unchanged.
            if (msFileName == null) {
                saveAsToolStripMenuItem_Click(saveAsToolStripMenuItem, EventArgs.Empty);
                return;
            }
            this.SaveToFile(msFileName);
            tslFileName.Text = msFileName;
            mbDataChanged = false;
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e) {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.RestoreDirectory = true;
            sfd.Filter = "SQLTree Projects (*.stp)|*.stp|All Files (*.*)|*.*";
            // A dismissed dialog leaves msFileName and the dirty flag as they were; FormClosing
            // depends on that to keep the window open.
            if (sfd.ShowDialog(this) == DialogResult.OK) {
                msFileName = sfd.FileName;
                mSettings.SetSetting("LastProject", msFileName);
                this.SaveToFile(msFileName);
                tslFileName.Text = msFileName;
                mbDataChanged = false;
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
            this.Close();
        }
        //--// Build //--//
        /// <summary>
        /// Merely compiles all active actions into the ExecutionEngine
        /// </summary>
        private void compileToolStripMenuItem_Click(object sender, EventArgs e) {
            // Compiles the active actions, in tree order, into a fresh engine and reports
            // failures; nothing is executed.
            ExecutionEngine engine = new ExecutionEngine();
            List<IAction> actions = GetActionsRecursive(trvActions.Nodes, true);
            CompileAll(engine, actions);
        }

        /// <summary>
        /// Encapsulates CompileAll(engine, actions) and handles closing the current
        /// tab with any pending saves.
        /// </summary>
        private bool CompileAll(ExecutionEngine engine, List<IAction> actions) {
            // The open page is deactivated before any action compiles, and the result is true only
            // when every action compiled.
            TabPage tp = tcPages.SelectedTab;
            if (tp != null) {
                ((ActionPageBase)tp.Controls[0]).Deactivate();
            }
            return DoCompileAll(engine, actions, this);
        }


        /// <summary>
        /// Executes all active actions, or shows an error if the compilation fails.
        /// </summary>
        private void runToolStripMenuItem_Click(object sender, EventArgs e) {
            TabPage tp = tcPages.SelectedTab;
            if (tp != null) {
                ((ActionPageBase)tp.Controls[0]).Deactivate();
            }
            ExecutionEngine engine = new ExecutionEngine();
            // The same action array is compiled and then handed to the progress dialog. Execution
            // happens only when every action compiled; Abort or any ignored failure skips it.
            IAction[] actions = GetActionsRecursive(trvActions.Nodes, true).ToArray();
            if (CompileAll(engine, new List<IAction>(actions))) {
                ExecuteProgress.ShowDialog(this, engine, actions);
            }
        }

        /// <summary>
        /// Execute only the selected node, including children, or show an error
        /// message if the compilation fails
        /// </summary>
        private void runSelectedBranchToolStripMenuItem_Click(object sender, EventArgs e) {
            TabPage tp = tcPages.SelectedTab;
            if (tp != null) {
                ((ActionPageBase)tp.Controls[0]).Deactivate();
            }
            if (trvActions.SelectedNode == null) {
                return;
            }

            ExecutionEngine engine = new ExecutionEngine();
            // The selected branch goes through GetActionsRecursive. An inactive selected action
            // therefore excludes its whole branch, while the untagged root yields every active
            // action below it.
            IAction[] actions = GetActionsRecursive(trvActions.SelectedNode, true).ToArray();
            if (CompileAll(engine, new List<IAction>(actions))) {
                ExecuteProgress.ShowDialog(this, engine, actions);
            }
        }

        /// <summary>
        /// Execute only the selected node, excluding all children, or show an error
        /// message if the compilation fails
        /// </summary>
        private void runSelectedActionOnlyToolStripMenuItem_Click(object sender, EventArgs e) {
            TabPage tp = tcPages.SelectedTab;
            if (tp != null) {
                ((ActionPageBase)tp.Controls[0]).Deactivate();
            }
            if (trvActions.SelectedNode == null) {
                return;
            }
            if ((trvActions.SelectedNode.Tag is IAction) == false) {
                return;
            }

            ExecutionEngine engine = new ExecutionEngine();
            // Only the selected action is compiled and run. Its Active flag is not consulted here,
            // and its children are left out.
            IAction[] actions = new IAction[] { (IAction)trvActions.SelectedNode.Tag };
            if (CompileAll(engine, new List<IAction>(actions))) {
                ExecuteProgress.ShowDialog(this, engine, actions);
            }
        }


        /// <summary>
        /// Creates an executable from the current project, using the settings
        /// and current config for startup options.
        /// </summary>
        private void makeExecutableToolStripMenuItem_Click(object sender, EventArgs e) {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.RestoreDirectory = true;
            sfd.Filter = "Executable Files (*.exe)|*.exe|All Files (*.*)|*.*";
            if (sfd.ShowDialog(this) == DialogResult.OK) {
                string fileName = sfd.FileName;
                Cursor oldCursor = Cursor;
                // The wait cursor and page deactivation cover the build. finally restores the
                // cursor and reactivates the same page even when MakeExecutable throws; the
                // exception then propagates from this handler.
                Cursor = Cursors.WaitCursor;

                TabPage tp = tcPages.SelectedTab;
                if (tp != null) {
                    ((ActionPageBase)tp.Controls[0]).Deactivate();
                }
                try {
                    MakeExecutable(fileName);
                }
                finally {
                    Cursor = oldCursor;
                    if (tp != null) {
                        ((ActionPageBase)tp.Controls[0]).Activate();
                    }
                }
            }
        }
        //--// Tools //--//
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e) {
            // Options are copied into SettingsForm entries. On OK, each entry is written back
            // through the manager by category and name; on any other result nothing changes.
            List<GlobalOption> options = mGOM.GetMergedGlobalOptions();
            List<SettingsForm.Setting> sets = new List<SettingsForm.Setting>();
            foreach (GlobalOption option in options) {
                sets.Add(new SettingsForm.Setting(option.Name, option.Category, option.Description, option.Type, option.Value));
            }

            DialogResult dr = SettingsForm.ShowDialog(this, sets);
            if (dr == DialogResult.OK) {
                foreach (SettingsForm.Setting cfg in sets) {
                    mGOM.SetGlobalOptionValue(cfg.Category, cfg.Name, cfg.Value);
                }
            }
        }

        private void toolsToolStripMenuItem_DropDownOpening(object sender, EventArgs e) {
            TreeNode sel = trvActions.SelectedNode;
            // Each command's item is enabled according to IsValidForAction for the selected
            // action, which is null when nothing or an untagged node is selected. Items without a
            // command Tag, such as Options, are left alone.
            IAction act = sel == null ? null : sel.Tag as IAction;

            foreach (ToolStripItem tsi in toolsToolStripMenuItem.DropDownItems) {
                if (tsi is ToolStripMenuItem && tsi.Tag is IGlobalCommand) {
                    tsi.Enabled = ((IGlobalCommand)tsi.Tag).IsValidForAction(act);
                }
            }
        }

        private void toolsGlobalCommand_Click(object sender, EventArgs e) {
            ToolStripMenuItem tsi = (ToolStripMenuItem)sender;
            IGlobalCommand igc = (IGlobalCommand)tsi.Tag;
            // A disabled item does nothing. A command runs only when the selected node carries an
            // action, and any exception it throws is shown with its full error text instead of
            // propagating.
            if (!tsi.Enabled) {
                return;
            }

            TreeNode sel = trvActions.SelectedNode;
            if (sel != null && sel.Tag is IAction) {
                try {
                    igc.Execute((IAction)sel.Tag);
                }
                catch (Exception ex) {
                    MessageBox.Show(TidBits.GetFullErrorString(ex), ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        //--// Help //--//
        private void wikiOnlineToolStripMenuItem_Click(object sender, EventArgs e) {
            // Opens the online help address through the shell's default handler.
            System.Diagnostics.Process.Start(@"http://www.docs-portal.example/Wiki");
        }
        private void aboutSQLTreeToolStripMenuItem_Click(object sender, EventArgs e) {
            AboutForm about = new AboutForm();
            // The licensee text is appended to the form's existing License text before the dialog
            // is shown.
            about.License += SQLTree.Utilities.Licensing.GetLicensedTo();
            about.ShowDialog();
        }
//--//--//--//--//--//--//--//--//--//--//--//

        private void SetContextMenuEnabledStates(TreeNode node) {
            // With no node there is no target, so every item except New is disabled and Active is
            // unchecked.
            if (node == null) {
                isActiveToolStripMenuItem.Checked = false;
                isActiveToolStripMenuItem.Enabled = false;
                encaseInTransactionToolStripMenuItem.Enabled = false;
                cutToolStripMenuItem.Enabled = false;
                copyToolStripMenuItem.Enabled = false;
                pasteToolStripMenuItem.Enabled = false;
                pasteBeforeToolStripMenuItem.Enabled = false;
                removeToolStripMenuItem.Enabled = false;
                return;
            }
            IAction act = (IAction)node.Tag;
            bool bClipboardDataFormat = Clipboard.ContainsData(TreeNodeDataFormat);
            // The reserved node is an untagged top-level node, which is the root. It cannot be
            // cut, copied or pasted before, but it can receive a paste as a child. Both paste
            // items also need clipboard data in TreeNodeDataFormat.
            bool bReservedNode = !(node.Tag is IAction) && node.Parent == null;
            cutToolStripMenuItem.Enabled = !bReservedNode;
            copyToolStripMenuItem.Enabled = !bReservedNode;
            pasteToolStripMenuItem.Enabled = bClipboardDataFormat;
            pasteBeforeToolStripMenuItem.Enabled = bClipboardDataFormat && !bReservedNode;
            // Untagged nodes show Active checked but disabled, hide the transaction item and
            // cannot be removed. Action nodes enable these items and show the transaction item
            // only when TransactionsValid is true.
            if (act == null) {
                isActiveToolStripMenuItem.Enabled = false;
                isActiveToolStripMenuItem.Checked = true;
                encaseInTransactionToolStripMenuItem.Enabled = false;
                encaseInTransactionToolStripMenuItem.Visible = false;
                encaseInTransactionToolStripMenuItem.Checked = false;
                removeToolStripMenuItem.Enabled = false;
                return;
            }
            isActiveToolStripMenuItem.Enabled = true;
            isActiveToolStripMenuItem.Checked = act.Active;
            encaseInTransactionToolStripMenuItem.Enabled = true;
            encaseInTransactionToolStripMenuItem.Visible = act.TransactionsValid;
            encaseInTransactionToolStripMenuItem.Checked = act.EncaseInTransaction;
            removeToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Pre-order walk in which each node comes before its descendants. For Root with children A
        /// (holding B) and C, the result is Root, A, B, C.
        /// </summary>
        private List<TreeNode> GetNodesRecursive(TreeNodeCollection tnc) {
            List<TreeNode> rtn = new List<TreeNode>();
            for (int i = 0; i < tnc.Count; ++i) {
                rtn.Add(tnc[i]);
                rtn.AddRange(GetNodesRecursive(tnc[i].Nodes));
            }
            return rtn;
        }

        /// <summary>
        /// Concatenates the branches of each node in order, giving the tree's actions in pre-order.
        /// </summary>
        static List<IAction> GetActionsRecursive(TreeNodeCollection tnc, bool activeOnly) {
            List<IAction> rtn = new List<IAction>();
            for (int i = 0; i < tnc.Count; ++i) {
                rtn.AddRange(GetActionsRecursive(tnc[i], activeOnly));
            }
            return rtn;
        }

        /// <summary>
        /// With activeOnly, an inactive action drops itself and its whole subtree, while untagged
        /// nodes pass through to their children. Take Root, A active, B inactive under A, and C
        /// active under B: activeOnly gives A alone, and without it the result is A, B, C.
        /// </summary>
        static List<IAction> GetActionsRecursive(TreeNode tn, bool activeOnly) {
            List<IAction> rtn = new List<IAction>();
            IAction act = (IAction)tn.Tag;
            if (act != null) {
                if (act.Active || !activeOnly) {
                    rtn.Add(act);
                }
            }
            if (act == null || act.Active || !activeOnly) {
                rtn.AddRange(GetActionsRecursive(tn.Nodes, activeOnly));
            }
            return rtn;
        }

        private void ResetProject() {
            // The focus leaves the pages first: under Mono, clearing a page that holds it throws in TabControl.SelectedTab
            trvActions.Focus();
            tcPages.TabPages.Clear();
            trvActions.Nodes.Clear();
            cboConfiguration.Items.Clear();
            // Add special node
            TreeNode tnRoot = new TreeNode("Root");
            tnRoot.Tag = null;
            trvActions.Nodes.Add(tnRoot);
            tnRoot.Expand();
        }

        /// <summary>
        /// Signals a change on the project, so we know to give a * asking to
        /// be saved when finished editting.
        /// </summary>
        private void action_DataChanged(object sender, EventArgs e) {
            // The sender is ignored. The first change after a save or load appends the star, and
            // later changes do nothing until the flag is cleared. Code that sets tslFileName.Text
            // to the path drops the star.
            if (mbDataChanged) {
                return;
            }
            tslFileName.Text += " *";
            mbDataChanged = true;
        }

        TreeNode MakeTreeNodeFromAction(IAction action) {
            // Builds a node whose text is the action's name and whose Tag is the action, with
            // icons taken from the action's type.
            IActionType at = action.ActionType;
            TreeNode tNode = new TreeNode(action.Name);
            tNode.Tag = action;
            UpdateTreeNodeIconsByActionType(tNode, at, mIconIndices);
            return tNode;
        }

        TabPage FindTabPageByNode(TreeNode node) {
            // Linear search matching each tab's Tag by reference to the node; returns null when
            // the node has no open tab.
            for (int i = 0; i < tcPages.TabPages.Count; ++i) {
                TabPage tpCurrent = tcPages.TabPages[i];
                if (tpCurrent.Tag == node) {
                    return tpCurrent;
                }
            }
            return null;
        }

        private void SelectItemMatchingText(ComboBox cbo) {
            // Runs only when nothing is selected. It picks the first entry whose Name equals the
            // typed text exactly, case included; with no match, the selection stays null.
            if (cbo.SelectedItem == null) {
                foreach (ActionActiveConfig current in cbo.Items) {
                    if (current.Name == cbo.Text) {
                        cbo.SelectedItem = current;
                        break;
                    }
                }
            }
        }

        private void trvActions_MouseDown(object sender, MouseEventArgs e) {
            // A left press records the node to drag, but a press on the root or any untagged node
            // returns before recording and leaves the previous value. A press on empty space
            // clears it. A right press selects the node under the cursor, so the context menu acts
            // on that node.
            if (e.Button == MouseButtons.Left) {
                TreeNode targetNode = this.trvActions.GetNodeAt(new Point(e.X, e.Y));
                if (targetNode != null) {
                    if (targetNode.Tag == null || targetNode.Parent == null) {
                        return; //Cant drag the root
                    }                    
                }
                mDragNode = targetNode;
            }
            else if (e.Button == MouseButtons.Right) {
                TreeNode targetNode = this.trvActions.GetNodeAt(new Point(e.X, e.Y));
                if (targetNode != null && trvActions.SelectedNode != targetNode) {
                    trvActions.SelectedNode = targetNode;
                }
            }
        }
        private void trvActions_MouseMove(object sender, MouseEventArgs e) {
            // The first move with the button held starts the drag. DoDragDrop returns only when
            // the drag ends, and the candidate is then cleared so a later move does not start
            // another drag.
            if (mDragNode != null && e.Button == MouseButtons.Left) {
                trvActions.DoDragDrop(mDragNode, DragDropEffects.Move | DragDropEffects.Link);
                mDragNode = null;
            }
        }
        private void trvActions_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && mDragNode != null) {
                mDragNode = null;
            }
        }
        private void trvActions_DragOver(object sender, DragEventArgs e) {
            // Drag coordinates arrive in screen space and are converted to tree client
            // coordinates. An invalid target is treated like no target: the old highlight is
            // restored and no drop is allowed. A new valid target stores its own back colour
            // before turning light blue.
            TreeNode currentNode = trvActions.GetNodeAt(trvActions.PointToClient(new Point(e.X, e.Y)));
            if (CheckDragValid(currentNode, mDragNode) == false) {
                currentNode = null;
            }
            if (currentNode == null) {
                if (lastHighlightedNode != null) {
                    lastHighlightedNode.BackColor = lastHighlightedColor;
                    lastHighlightedNode = null;
                }
                e.Effect = DragDropEffects.None;
            }
            else {
                e.Effect = DragDropEffects.Move;
                if (currentNode != lastHighlightedNode) {
                    if (lastHighlightedNode != null) {
                        lastHighlightedNode.BackColor = lastHighlightedColor;
                    }
                    lastHighlightedNode = currentNode;
                    lastHighlightedColor = currentNode.BackColor;
                    currentNode.BackColor = Color.LightBlue;
                }
            }
            // Key state bit 8 is the control key; when it is held, the effect shown is Link rather
            // than Move, one of the two effects that the drag allows. No target keeps None.
            if (currentNode != null) {
                e.Effect = (e.KeyState & 8) == 0 ? DragDropEffects.Move : DragDropEffects.Link;
            }
        }

        private void trvActions_DragLeave(object sender, EventArgs e) {
            // Leaving the tree restores the highlighted node's colour, so no node stays marked
            // after the drag ends elsewhere.
            if (lastHighlightedNode != null) {
                lastHighlightedNode.BackColor = lastHighlightedColor;
                lastHighlightedNode = null;
            }
        }

        private void trvActions_DragDrop(object sender, DragEventArgs e) {
            Cursor oldCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            try {
                // Clean last highlighted node
                if (lastHighlightedNode != null) {
                    lastHighlightedNode.BackColor = lastHighlightedColor;
                    lastHighlightedNode = null;
                }

                // The source node comes from the data object that MouseMove passed to DoDragDrop.
                TreeNode tnSource = (TreeNode)e.Data.GetData(typeof(TreeNode));
                TreeNode tnDest = trvActions.GetNodeAt(trvActions.PointToClient(new Point(e.X, e.Y)));
                // A drop on no node is refused. A plain move onto the current parent is refused
                // because it would only detach the node and append it again at the end. With the
                // control key held (key state bit 8) the same target is allowed, because that path
                // inserts before the target instead.
                if (tnDest == null || CheckDragValid(tnDest, tnSource) == false || (tnSource.Parent == tnDest && (e.KeyState & 8) == 0)) {
                    return;
                }

                // Tell about the change
                action_DataChanged(tnSource.Tag, EventArgs.Empty);

                // Different behaviour depending on CTRL key state
                if ((e.KeyState & 8) != 0 && tnDest.Parent != null) {
                    tnSource.Remove();
                    tnDest.Parent.Nodes.Insert(tnDest.Index, tnSource);
                    tnDest.Expand();
                }
                else {
                    tnSource.Remove();
                    tnDest.Nodes.Add(tnSource);
                    tnDest.Expand();
                }
            }
            finally {
                Cursor = oldCursor;
            }
        }

        private bool CheckDragValid(TreeNode tnCurrent, TreeNode tnDrag) {
            // You cannot drag-drop the node onto itself
            if (tnCurrent == tnDrag) {
                return false;
            }

            // You cannot drag-drop the node onto one of its children (recursively)
            if (tnCurrent != null) {
                TreeNode tn = tnCurrent;
                while ((tn = tn.Parent) != null) {
                    if (tn == tnDrag) {
                        return false;
                    }
                }
            }
            return true;
        }

        #region IGlobalCommandProvider Members

        /// <summary>
        /// Provider method for global commands: the active actions in tree order, with inactive
        /// branches pruned.
        /// </summary>
        public List<IAction> GetActions() {
            return GetActionsRecursive(trvActions.Nodes, true);
        }

        #endregion

        #region Static Utility methods

        /// <summary>
        /// Runs a tree held outside this form without any window. Active actions are compiled with
        /// no dialog owner and, when all compile, they are run with settings parsed from cfgString.
        /// </summary>
        public static void RunActions(TreeView trv, string cfgString) {
            ExecutionEngine engine = new ExecutionEngine();
            List<IAction> actions = GetActionsRecursive(trv.Nodes, true);
            if (DoCompileAll(engine, actions, null)) {
                ConfigSetting cfg = new ConfigSetting(cfgString);
                ExecuteProgress.ShowDialog(null, engine, actions.ToArray(), cfg, true);
            }
        }

        public static Dictionary<string, IActionType> LoadActionsAsDictionary() {
            // Maps fresh results of LoadActions by Name; a duplicate name throws on Add.
            Dictionary<string, IActionType> atDict = new Dictionary<string, IActionType>();
            IActionType[] actionTypes = MainWindow.LoadActions();
            foreach (IActionType at in actionTypes) {
                atDict.Add(at.Name, at);
            }
            return atDict;
        }

        public static void LoadFromFile(System.IO.Stream stream, TreeView trv, ComboBox cbo) {
            LoadFromFile(stream, trv, cbo, LoadActionsAsDictionary());
        }

        public static IActionType[] LoadActions() {
            // Plugins are gathered from the running assembly alone, and each entry's
            // CreateInstance result fills the array in plugin order.
            PluginCollection<IActionType> plugins = new PluginCollection<IActionType>();
            plugins.AddAssembly(Assembly.GetExecutingAssembly());
            int count = plugins.Count;
            IActionType[] actionTypes = new IActionType[count];
            for (int i = 0; i < count; ++i) {
                actionTypes[i] = plugins[i].CreateInstance();
            }
            return actionTypes;
        }

        public void MakeExecutable(string fileName) {
            // Builds in a new folder named by a fresh Guid under the temp path. The folder and its
            // contents are deleted afterwards, and deletion errors are swallowed so they cannot
            // replace the build's own result or exception.
            Guid g = Guid.NewGuid();
            string path = System.IO.Path.GetTempPath();
            path = System.IO.Path.Combine(path, g.ToString());
            System.IO.Directory.CreateDirectory(path);
            try {
                MakeExecutable(fileName, trvActions, mSettings, path);
            }
            finally {
                try {
                    System.IO.Directory.Delete(path, true);
                }
                catch { }
            }
        }

        public static void MakeExecutable(string fileName, TreeView trv, ISettings settings, string tempfilePath) {
            // Compiles the template source as a windowed executable with three embedded files from
            // the temp folder. These are Settings.cfg, a copy of the application settings;
            // Source.stp, the tree saved without configurations; and a byte copy of the running
            // assembly. SQLTree.Executer.Program is set as the entry class. The temp collection
            // keeps its files, which the caller's folder deletion then removes.
            const string sReferences = @"System.dll|System.Data.dll|System.Windows.Forms.dll";
            string code = ResoucreManager.GetTemplate("SQLTreeExecuter.cs");

            CSharpCodeProvider csc = new CSharpCodeProvider();
            CompilerParameters cp = new CompilerParameters(sReferences.Split('|'));
            cp.CompilerOptions = "/target:winexe";
            cp.GenerateExecutable = true;
            cp.GenerateInMemory = false;
            cp.IncludeDebugInformation = false;
            cp.OutputAssembly = fileName;
            cp.TempFiles = new System.CodeDom.Compiler.TempFileCollection(tempfilePath, true);

            // Add simple config file.
            string fnCfg = System.IO.Path.Combine(tempfilePath, "Settings.cfg");
            Config cfgRoot = new Config();
            ConfigSetting cfg = new ConfigSetting(cfgRoot);
            // Copy settings from application settings
            settings.CopyTo(cfg, true);
            FileIO.WriteTextFile(fnCfg, cfgRoot.ToString());
            cp.EmbeddedResources.Add(fnCfg);

            // Add xml file.
            string fnXml = System.IO.Path.Combine(tempfilePath, "Source.stp");
            SaveToFile(fnXml, trv, null);
            cp.EmbeddedResources.Add(fnXml);

            // Add current SQLTree.exe file.
            Assembly asm = Assembly.GetExecutingAssembly();
            string location = asm.Location;
            byte[] data = FileIO.LoadBinaryFile(location);
            string fn = System.IO.Path.Combine(tempfilePath, "SQLTree.exe");
            FileIO.WriteBinaryFile(fn, data);
            cp.EmbeddedResources.Add(fn);

            // Main class
            cp.MainClass = "SQLTree.Executer.Program";

            CompilerResults cr = csc.CompileAssemblyFromSource(cp, code);
            // Any entry in Errors, warnings included, fails the build. The messages are joined,
            // each after a newline, into the text of one exception.
            if (cr.Errors.Count > 0) {
                string strErrors = "";
                foreach (CompilerError ce in cr.Errors) {
                    strErrors += "\n" + ce.ToString();
                }
                throw new Exception(strErrors);
            }
        }

        private static bool DoCompileAll(ExecutionEngine engine, List<IAction> actions, IWin32Window owner) {
            // Compiles in list order and asks the user on each failure. Retry decrements i so the
            // loop comes back to the same action, Ignore records the failure and moves on, and
            // Abort returns false at once. For example, with three actions where the second fails
            // and is ignored, the third still compiles and the result is false, so the run menus
            // execute nothing.
            bool bRtn = true;
            for (int i = 0; i < actions.Count; ++i) {
                try {
                    actions[i].Compile(engine);
                }
                catch (Exception ex) {
                    string strErrors = TidBits.GetFullErrorString(ex);
                    DialogResult dr = MessageBox.Show(owner, "An error occured during compilation of " + actions[i].Name + ":\n\n" + strErrors,
                        ex.Source, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                    if (dr == DialogResult.Abort) {
                        return false;
                    }
                    else if (dr == DialogResult.Ignore) {
                        bRtn = false;
                        continue;
                    }
                    else if (dr == DialogResult.Retry) {
                        --i;
                        continue;
                    }
                }
            }
            return bRtn;
        }

        public void LoadFromFile(string fileName) {
            // Opens the file read-only and closes the stream after the instance loader returns.
            System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            this.LoadFromFile(fs);
            fs.Close();
            fs.Dispose();
        }

        public void LoadFromFile(System.IO.Stream stream) {
            // Remove old actions
            List<IAction> oldActions = GetActionsRecursive(trvActions.Nodes, false);
            foreach (IAction act in oldActions) {
                act.DataChanged -= new EventHandler(action_DataChanged);
            }
            // The focus leaves the pages first: under Mono, clearing a page that holds it throws in TabControl.SelectedTab
            trvActions.Focus();
            tcPages.TabPages.Clear();
            // Add new actions
            LoadFromFile(stream, trvActions, cboConfiguration, mActionTypeDict);
            // Update GUI
            List<TreeNode> tns = GetNodesRecursive(trvActions.Nodes);
            foreach (TreeNode tn in tns) {
                if (tn.Tag is IAction) {
                    UpdateTreeNodeIconsByActionType(tn, ((IAction)tn.Tag).ActionType, mIconIndices);
                }
            }
            // Attach to actions
            oldActions = GetActionsRecursive(trvActions.Nodes, false);
            foreach (IAction act in oldActions) {
                act.DataChanged += new EventHandler(action_DataChanged);
            }
            // Expand all
            foreach (TreeNode tn in trvActions.Nodes) {
                tn.Expand();
            }
        }

        public static void LoadFromFile(System.IO.Stream stream, TreeView trv, ComboBox cbo, Dictionary<string, IActionType> actionTypeDict) {
            // Expects Root, then Actions holding the nodes, then Configurations. Each section is
            // entered by name and left at its recorded depth. With XmlResolver null, no external
            // resources are fetched while reading. Afterwards the first top-level node is selected
            // if nothing is.
            trv.Nodes.Clear();
			cbo.Items.Clear();

            XmlTextReader reader = new XmlTextReader(stream);
            reader.XmlResolver = null;
			try {
				int iRootDepth = SQLTree.Utilities.Xml.XMLSkipPastStartNode(reader, "Root");

				int iActionsDepth = SQLTree.Utilities.Xml.XMLSkipPastStartNode(reader, "Actions");
				List<TreeNode> tns = ReadChildNodesFromXml(reader, actionTypeDict, false);
				trv.Nodes.AddRange(tns.ToArray());
				SQLTree.Utilities.Xml.XMLSkipPastEndNode(reader, "Actions", iActionsDepth, true);
				
				// Skip to Configurations.
				int iConfigurationsDepth = SQLTree.Utilities.Xml.XMLSkipPastStartNode(reader, "Configurations");
				List<ActionActiveConfig> configs = ReadConfigurationsFromXml(reader);
				if (configs != null) {
					foreach (ActionActiveConfig aac in configs) {
						cbo.Items.Add(aac);
					}
				}
				// Skip to end of configuration.
				SQLTree.Utilities.Xml.XMLSkipPastEndNode(reader, "Configurations", iConfigurationsDepth, true);
				SQLTree.Utilities.Xml.XMLSkipPastEndNode(reader, "Root", iRootDepth, true);
			}
			finally {
				reader.Close();
			}
			
            // Set SelectedNode to first node
            if (trv.SelectedNode == null && trv.Nodes.Count > 0) {
                trv.SelectedNode = trv.Nodes[0];
            }
        }

        static List<ActionActiveConfig> ReadConfigurationsFromXml(XmlTextReader reader) {
            // An empty Configurations element yields null, which the caller accepts. Each child
            // element is one configuration: its decoded name becomes the Name, and the
            // configuration reads its own content. The loop stops at the end tag matching the
            // container's name and depth.
            if (reader.IsEmptyElement) {
                return null;
            }
            int iDepth = reader.Depth;
            string strName = reader.Name;
            List<ActionActiveConfig> rtn = new List<ActionActiveConfig>();
            while (reader.Read()) {
                switch (reader.NodeType) {
                    case XmlNodeType.Element: // The node is an element.
                        string sname = XmlConvert.DecodeName(reader.Name);
                        ActionActiveConfig config = new ActionActiveConfig(sname);
                        config.ReadFromXml(reader);                        
                        rtn.Add(config);                        
                        break;
                    case XmlNodeType.EndElement: //Display the end of the element.
                        if (reader.Name == strName && reader.Depth == iDepth) {
                            return rtn;
                        }
                        break;
                }
            }
            return rtn;
        }

        static List<TreeNode> ReadChildNodesFromXml(XmlTextReader reader, Dictionary<string, IActionType> actionTypeDict, bool renewIDs) {
            // Called with the reader on the container's start tag. Each child element's decoded
            // name selects the action type; an unknown name, such as Root, gives a null type and
            // so a node without an action. Returns at the container's matching end tag, or when
            // input runs out, which is how a clipboard fragment ends.
            int iDepth = reader.Depth;
            string strName = reader.Name;
            List<TreeNode> rtn = new List<TreeNode>();
            while (reader.Read()) {
                switch (reader.NodeType) {
                    case XmlNodeType.Element: // The node is an element.
                        string sname = XmlConvert.DecodeName(reader.Name);
                        IActionType at = actionTypeDict.ContainsKey(sname) ? actionTypeDict[sname] : null;
                        TreeNode tn = ReadNodeFromXml(reader, at, actionTypeDict, renewIDs);
                        rtn.Add(tn);
                        break;
                    case XmlNodeType.EndElement: //Display the end of the element.
                        if (reader.Name == strName && reader.Depth == iDepth) {
                            return rtn;
                        }
                        break;
                }
            }
            return rtn;
        }

        static TreeNode ReadNodeFromXml(XmlTextReader reader, IActionType at, Dictionary<string, IActionType> actionTypeDict, bool renewIDs) {
            int iDepth = reader.Depth;
            string strName = reader.Name;
            // The node text starts as the decoded element name, which is what the untagged root
            // keeps. A Data element of a known type creates and reads the action, which then
            // supplies the text, tag and colour; with no type, the Data content is skipped whole.
            // Children recurse. Empty Data or Children elements are passed over, because they have
            // no end tag to skip to.
            TreeNode tn = new TreeNode();
			tn.Text = XmlConvert.DecodeName(reader.Name);

            while (reader.Read()) {
                switch (reader.NodeType) {
                    case XmlNodeType.Element: // The node is an element.
                        string sname = reader.Name;
                        if (!reader.IsEmptyElement) {
                            if (sname == "Data") {
                                int iDataDepth = reader.Depth;
                                if (at != null) {
                                    IAction act = at.CreateNewAction();
                                    act.ReadFromXml(reader, renewIDs);
                                    tn.Text = act.Name;
                                    tn.Tag = act;
                                    tn.ForeColor = act.Active ? Color.Black : Color.Gray;
                                }
                                SQLTree.Utilities.Xml.XMLSkipPastEndNode(reader, "Data", iDataDepth, true);
                            }
							else if (sname == "Children") {
                                int iChildrenDepth = reader.Depth;
                                List<TreeNode> tns = ReadChildNodesFromXml(reader, actionTypeDict, renewIDs);
                                tn.Nodes.AddRange(tns.ToArray());
                                SQLTree.Utilities.Xml.XMLSkipPastEndNode(reader, "Children", iChildrenDepth, true);
                            }                            
                        }
                        break;
                    case XmlNodeType.EndElement: //Display the end of the element.
                        if (reader.Name == strName && reader.Depth == iDepth) {
                            return tn;
                        }
                        break;
                }
            }
            return tn;
        }


        public void SaveToFile(string fileName) {
            Cursor oldCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            // The open page is deactivated during the write and reactivated in finally, together
            // with the cursor, even if writing throws.
            TabPage tp = tcPages.SelectedTab;
            if (tp != null) {
                ((ActionPageBase)tp.Controls[0]).Deactivate();
            }

            try {
                SaveToFile(fileName, trvActions, cboConfiguration);
            }
            finally {
                Cursor = oldCursor;
                if (tp != null) {
                    ((ActionPageBase)tp.Controls[0]).Activate();
                }
            }
        }

        public static void SaveToFile(string fileName, TreeView trv, ComboBox cbo) {
            // Writes Root, then Actions with each top-level node, then Configurations with one
            // element per configuration. Names go through EncodeName because element names cannot
            // hold characters such as spaces: "My Config" becomes "My_x0020_Config", and the
            // reader decodes it back. A null combo writes an empty Configurations element, as the
            // executable build does.
            XmlTextWriter xtw = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
		    try {
                xtw.WriteStartDocument();
                xtw.WriteStartElement("Root");
                xtw.WriteStartElement("Actions");

                foreach (TreeNode tn in trv.Nodes) {
                    WriteNodeToXml(xtw, tn);
                }

                xtw.WriteEndElement();

                xtw.WriteStartElement("Configurations");
                if (cbo != null) {
                    foreach (ActionActiveConfig config in cbo.Items) {
                        string configName = XmlConvert.EncodeName(config.Name);
                        xtw.WriteStartElement(configName);
                        config.SaveToXml(xtw);
                        xtw.WriteEndElement();
                    }
                }
                xtw.WriteEndElement();
                xtw.WriteEndElement();
                xtw.WriteEndDocument();
            }
            finally {
                xtw.Close();
            }
        }

        static void WriteNodeToXml(XmlWriter writer, TreeNode node) {
            // The element is named after the action's type, not the action, so loading can look
            // the type up; untagged nodes use their text, for example Root. Data appears only for
            // actions, while Children is written every time, empty or not, and the reader passes
            // over it when it is empty.
            IAction act = (IAction)node.Tag;
            string actName = (act == null ? node.Text : act.ActionType.Name);

            writer.WriteStartElement(XmlConvert.EncodeName(actName));
            if (act != null) {
                writer.WriteStartElement("Data");
                act.SaveToXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteStartElement("Children");
            foreach (TreeNode tn in node.Nodes) {
                WriteNodeToXml(writer, tn);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        private string MakeActionsToXML(TreeNode node) {
            // Serializes one subtree into memory with no XML declaration. ToArray still works
            // after the stream is closed, and the bytes are decoded as UTF-8 into the clipboard
            // string.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
            WriteNodeToXml(xtw, node);
            xtw.Close();
            ms.Close();
            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }

        private List<TreeNode> GetActionsFromXML(string xml, bool renewIDs) {
            // Parses a clipboard fragment from its start, so the reader sits at depth 0 with no
            // name and the child reader runs to the end of input. Every node of each returned
            // subtree, its top node included, gets icons and a change handler, as LoadFromFile
            // does for a whole project.
            System.IO.MemoryStream ms = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
            XmlTextReader xtr = new XmlTextReader(ms);
            xtr.XmlResolver = null;
            List<TreeNode> nodes = ReadChildNodesFromXml(xtr, mActionTypeDict, renewIDs);
            // Add children/grandchildren/descendents with actions
            foreach (TreeNode ctn in nodes) {
                List<TreeNode> rawNodes = GetNodesRecursive(ctn.Nodes);
                rawNodes.Add(ctn);
                foreach (TreeNode tn in rawNodes) {
                    if (tn.Tag is IAction) {
                        UpdateTreeNodeIconsByActionType(tn, ((IAction)tn.Tag).ActionType, mIconIndices);
                        IAction act = (IAction)tn.Tag;
                        act.DataChanged += new EventHandler(action_DataChanged);
                    }
                }
            }
            return nodes;
        }

        static void UpdateTreeNodeIconsByActionType(TreeNode node, IActionType at, Dictionary<Icon, int> iconIndices) {
            // Unknown types, and icons missing from the map, fall back to index 0, the default
            // image. A missing selected icon reuses the unselected index, so a type whose icon
            // sits at 3 and has no selected icon gets 3 for both.
            if (at != null) {
                Icon icoUnselected = at.Icon;
                Icon icoSelected = at.IconSelected;
                node.ImageIndex = icoUnselected != null && iconIndices.ContainsKey(at.Icon) ?
                    iconIndices[at.Icon] : 0;
                node.SelectedImageIndex = icoSelected != null && iconIndices.ContainsKey(at.IconSelected) ?
                    iconIndices[at.IconSelected] : node.ImageIndex;
            }
            else {
                node.ImageIndex = 0;
                node.SelectedImageIndex = 0;
            }
        }
        #endregion Static stuff

        protected override void Dispose(bool disposing) {
            // Disposes the designer container's components before the base form releases its own
            // resources.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout: builds the context menu, main menu, tree, configuration panel, close
        /// button and tab area, sets the shortcut keys, and wires every event handler above,
        /// including FormClosing and the tree's drag, mouse and label events.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.isActiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.encaseInTransactionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.newActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteBeforeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imlActionType = new System.Windows.Forms.ImageList(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tslFileName = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buildToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.runToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.runSelectedBranchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.runSelectedActionOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.makeExecutableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.globalCommandsToolStripSeperator = new System.Windows.Forms.ToolStripSeparator();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wikiOnlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutSQLTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.trvActions = new System.Windows.Forms.TreeView();
            this.panelX = new System.Windows.Forms.Panel();
            this.btnSaveConfig = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cboConfiguration = new System.Windows.Forms.ComboBox();
            this.btnCloseTab = new System.Windows.Forms.Button();
            this.tcPages = new System.Windows.Forms.TabControl();
            this.contextMenuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelX.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.isActiveToolStripMenuItem,
            this.encaseInTransactionToolStripMenuItem,
            this.toolStripMenuItem2,
            this.newActionToolStripMenuItem,
            this.toolStripMenuItem6,
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.pasteBeforeToolStripMenuItem,
            this.toolStripMenuItem7,
            this.removeToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(230, 198);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // isActiveToolStripMenuItem
            // 
            this.isActiveToolStripMenuItem.Checked = true;
            this.isActiveToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.isActiveToolStripMenuItem.Name = "isActiveToolStripMenuItem";
            this.isActiveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.A)));
            this.isActiveToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.isActiveToolStripMenuItem.Text = "&Active";
            this.isActiveToolStripMenuItem.Click += new System.EventHandler(this.isActiveToolStripMenuItem_Click);
            // 
            // encaseInTransactionToolStripMenuItem
            // 
            this.encaseInTransactionToolStripMenuItem.Name = "encaseInTransactionToolStripMenuItem";
            this.encaseInTransactionToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.encaseInTransactionToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.encaseInTransactionToolStripMenuItem.Text = "&Encase In Transaction";
            this.encaseInTransactionToolStripMenuItem.Click += new System.EventHandler(this.encaseInTransactionToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(226, 6);
            // 
            // newActionToolStripMenuItem
            // 
            this.newActionToolStripMenuItem.Name = "newActionToolStripMenuItem";
            this.newActionToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.newActionToolStripMenuItem.Text = "&New";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(226, 6);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.cutToolStripMenuItem.Text = "&Cut";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.copyToolStripMenuItem.Text = "&Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.pasteToolStripMenuItem.Text = "&Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // pasteBeforeToolStripMenuItem
            // 
            this.pasteBeforeToolStripMenuItem.Name = "pasteBeforeToolStripMenuItem";
            this.pasteBeforeToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.V)));
            this.pasteBeforeToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.pasteBeforeToolStripMenuItem.Text = "Paste Before";
            this.pasteBeforeToolStripMenuItem.Click += new System.EventHandler(this.pasteBeforeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(226, 6);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.removeToolStripMenuItem.Text = "&Remove";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // imlActionType
            // 
            this.imlActionType.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlActionType.ImageStream")));
            this.imlActionType.TransparentColor = System.Drawing.Color.Transparent;
            this.imlActionType.Images.SetKeyName(0, "Default.ico");
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslFileName});
            this.statusStrip.Location = new System.Drawing.Point(0, 704);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1003, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // tslFileName
            // 
            this.tslFileName.Name = "tslFileName";
            this.tslFileName.Size = new System.Drawing.Size(47, 17);
            this.tslFileName.Text = "<none>";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.buildToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1003, 24);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.MenuActivate += new System.EventHandler(this.menuStrip1_MenuActivate);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.newToolStripMenuItem.Text = "&New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = SQLTree.Properties.Resources.Save;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.saveAsToolStripMenuItem.Text = "Save &As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(148, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // buildToolStripMenuItem
            // 
            this.buildToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.compileToolStripMenuItem,
            this.toolStripMenuItem3,
            this.runToolStripMenuItem,
            this.runSelectedBranchToolStripMenuItem,
            this.runSelectedActionOnlyToolStripMenuItem,
            this.toolStripMenuItem5,
            this.makeExecutableToolStripMenuItem});
            this.buildToolStripMenuItem.Name = "buildToolStripMenuItem";
            this.buildToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.buildToolStripMenuItem.Text = "&Build";
            // 
            // compileToolStripMenuItem
            // 
            this.compileToolStripMenuItem.Name = "compileToolStripMenuItem";
            this.compileToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.compileToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.compileToolStripMenuItem.Text = "&Compile";
            this.compileToolStripMenuItem.Click += new System.EventHandler(this.compileToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(277, 6);
            // 
            // runToolStripMenuItem
            // 
            this.runToolStripMenuItem.Name = "runToolStripMenuItem";
            this.runToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.runToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.runToolStripMenuItem.Text = "&Run";
            this.runToolStripMenuItem.Click += new System.EventHandler(this.runToolStripMenuItem_Click);
            // 
            // runSelectedBranchToolStripMenuItem
            // 
            this.runSelectedBranchToolStripMenuItem.Name = "runSelectedBranchToolStripMenuItem";
            this.runSelectedBranchToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F5)));
            this.runSelectedBranchToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.runSelectedBranchToolStripMenuItem.Text = "R&un Selected Branch";
            this.runSelectedBranchToolStripMenuItem.Click += new System.EventHandler(this.runSelectedBranchToolStripMenuItem_Click);
            // 
            // runSelectedActionOnlyToolStripMenuItem
            // 
            this.runSelectedActionOnlyToolStripMenuItem.Name = "runSelectedActionOnlyToolStripMenuItem";
            this.runSelectedActionOnlyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.F5)));
            this.runSelectedActionOnlyToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.runSelectedActionOnlyToolStripMenuItem.Text = "Ru&n Selected Action Only";
            this.runSelectedActionOnlyToolStripMenuItem.Click += new System.EventHandler(this.runSelectedActionOnlyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(277, 6);
            // 
            // makeExecutableToolStripMenuItem
            // 
            this.makeExecutableToolStripMenuItem.Name = "makeExecutableToolStripMenuItem";
            this.makeExecutableToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.makeExecutableToolStripMenuItem.Text = "&Make Executable";
            this.makeExecutableToolStripMenuItem.Click += new System.EventHandler(this.makeExecutableToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem,
            this.globalCommandsToolStripSeperator});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            this.toolsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.toolsToolStripMenuItem_DropDownOpening);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.optionsToolStripMenuItem.Text = "&Options";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // globalCommandsToolStripSeperator
            // 
            this.globalCommandsToolStripSeperator.Name = "globalCommandsToolStripSeperator";
            this.globalCommandsToolStripSeperator.Size = new System.Drawing.Size(144, 6);
            this.globalCommandsToolStripSeperator.Visible = false;
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wikiOnlineToolStripMenuItem,
            this.toolStripMenuItem4,
            this.aboutSQLTreeToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // wikiOnlineToolStripMenuItem
            // 
            this.wikiOnlineToolStripMenuItem.Name = "wikiOnlineToolStripMenuItem";
            this.wikiOnlineToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.wikiOnlineToolStripMenuItem.Text = "&Wiki (Online)";
            this.wikiOnlineToolStripMenuItem.Click += new System.EventHandler(this.wikiOnlineToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(155, 6);
            // 
            // aboutSQLTreeToolStripMenuItem
            // 
            this.aboutSQLTreeToolStripMenuItem.Name = "aboutSQLTreeToolStripMenuItem";
            this.aboutSQLTreeToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.aboutSQLTreeToolStripMenuItem.Text = "&About SQLTree";
            this.aboutSQLTreeToolStripMenuItem.Click += new System.EventHandler(this.aboutSQLTreeToolStripMenuItem_Click);
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainer);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1003, 655);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 24);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.Size = new System.Drawing.Size(1003, 680);
            this.toolStripContainer.TabIndex = 5;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.trvActions);
            this.splitContainer.Panel1.Controls.Add(this.panelX);
            this.splitContainer.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer.Panel2.Controls.Add(this.btnCloseTab);
            this.splitContainer.Panel2.Controls.Add(this.tcPages);
            this.splitContainer.Size = new System.Drawing.Size(1003, 655);
            this.splitContainer.SplitterDistance = 290;
            this.splitContainer.TabIndex = 1;
            // 
            // trvActions
            // 
            this.trvActions.AllowDrop = true;
            this.trvActions.ContextMenuStrip = this.contextMenuStrip;
            this.trvActions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvActions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trvActions.HideSelection = false;
            this.trvActions.ImageIndex = 0;
            this.trvActions.ImageList = this.imlActionType;
            this.trvActions.LabelEdit = true;
            this.trvActions.Location = new System.Drawing.Point(0, 0);
            this.trvActions.Name = "trvActions";
            this.trvActions.SelectedImageIndex = 0;
            this.trvActions.Size = new System.Drawing.Size(290, 627);
            this.trvActions.TabIndex = 0;
            this.trvActions.DragDrop += new System.Windows.Forms.DragEventHandler(this.trvActions_DragDrop);
            this.trvActions.DragOver += new System.Windows.Forms.DragEventHandler(this.trvActions_DragOver);
            this.trvActions.Enter += new System.EventHandler(this.trvActions_Enter);
            this.trvActions.DoubleClick += new System.EventHandler(this.trvActions_DoubleClick);
            this.trvActions.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.trvActions_AfterLabelEdit);
            this.trvActions.DragLeave += new System.EventHandler(this.trvActions_DragLeave);
            this.trvActions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvActions_AfterSelect);
            this.trvActions.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trvActions_MouseUp);
            this.trvActions.MouseMove += new System.Windows.Forms.MouseEventHandler(this.trvActions_MouseMove);
            this.trvActions.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.trvActions_BeforeLabelEdit);
            this.trvActions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trvActions_KeyDown);
            this.trvActions.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvActions_MouseDown);
            this.trvActions.Leave += new System.EventHandler(this.trvActions_Leave);
            // 
            // panelX
            // 
            this.panelX.Controls.Add(this.btnSaveConfig);
            this.panelX.Controls.Add(this.label1);
            this.panelX.Controls.Add(this.cboConfiguration);
            this.panelX.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelX.Location = new System.Drawing.Point(0, 627);
            this.panelX.Name = "panelX";
            this.panelX.Size = new System.Drawing.Size(290, 28);
            this.panelX.TabIndex = 1;
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveConfig.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSaveConfig.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveConfig.Location = new System.Drawing.Point(233, 3);
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.Size = new System.Drawing.Size(57, 21);
            this.btnSaveConfig.TabIndex = 9;
            this.btnSaveConfig.Text = "Set/Add";
            this.btnSaveConfig.UseVisualStyleBackColor = true;
            this.btnSaveConfig.Click += new System.EventHandler(this.btnSaveConfig_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Configuration";
            // 
            // cboConfiguration
            // 
            this.cboConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboConfiguration.FormattingEnabled = true;
            this.cboConfiguration.Location = new System.Drawing.Point(81, 3);
            this.cboConfiguration.Name = "cboConfiguration";
            this.cboConfiguration.Size = new System.Drawing.Size(151, 21);
            this.cboConfiguration.TabIndex = 7;
            this.cboConfiguration.SelectedIndexChanged += new System.EventHandler(this.cboConfiguration_SelectedIndexChanged);
            // 
            // btnCloseTab
            // 
            this.btnCloseTab.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCloseTab.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnCloseTab.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCloseTab.BackgroundImage")));
            this.btnCloseTab.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCloseTab.Location = new System.Drawing.Point(691, 3);
            this.btnCloseTab.Name = "btnCloseTab";
            this.btnCloseTab.Size = new System.Drawing.Size(14, 14);
            this.btnCloseTab.TabIndex = 1;
            this.btnCloseTab.UseVisualStyleBackColor = false;
            this.btnCloseTab.Visible = false;
            this.btnCloseTab.Click += new System.EventHandler(this.btnCloseTab_Click);
            // 
            // tcPages
            // 
            this.tcPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcPages.Location = new System.Drawing.Point(0, 0);
            this.tcPages.Name = "tcPages";
            this.tcPages.SelectedIndex = 0;
            this.tcPages.Size = new System.Drawing.Size(709, 655);
            this.tcPages.TabIndex = 0;
            this.tcPages.SelectedIndexChanged += new System.EventHandler(this.tcPages_SelectedIndexChanged);
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1003, 726);
            this.Controls.Add(this.toolStripContainer);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainWindow";
            this.Text = "SQL Tree";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
            this.contextMenuStrip.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.panelX.ResumeLayout(false);
            this.panelX.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
