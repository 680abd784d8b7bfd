/*
 * Drives the main window through WindowDriver: New adds an action of the named type under the
 * selected tree node and returns its node, Click and Handle call a window handler by name, and
 * Drop and DragOver simulate dragging. The tests cover the start-up menus, save and load,
 * active-state configurations, copy and paste, dragging, action pages, and clearing pages on New
 * and Open. Shape and Names turn a tree into comparable values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SQLTree.Main;
using SQLTree.Main.Actions;
using Xunit;

namespace SQLTree.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void StartShowsRootMenusAndTheSixActionTypes()
		{
			using (WindowDriver driver = new WindowDriver())
			{
				Assert.Equal("Root", driver.Tree.Nodes[0].Text);
				List<string> menus = new List<string>();
				// Menu texts carry '&' for access keys, so it is removed before comparing.
				foreach (ToolStripItem item in driver.Field<MenuStrip>("menuStrip1").Items) menus.Add(item.Text.Replace("&", ""));
				Assert.Equal(new string[] { "File", "Build", "Tools", "Help" }, menus.ToArray());
				List<string> types = new List<string>();
				foreach (ToolStripItem item in driver.Field<ToolStripMenuItem>("newActionToolStripMenuItem").DropDownItems)
				{
					// Each action type in the New Action menu must have an icon.
					Assert.NotNull(item.Image);
					types.Add(item.Text);
				}
				// Sorted ordinally, so the menu's own order is not tested.
				types.Sort(StringComparer.Ordinal);
				Assert.Equal(new string[] { "Code - Modify Column", "Code - Plain", "Global Variables", "Present Results", "SQL Script", "Setup" }, types.ToArray());
			}
		}

		[Fact]
		public void ProjectOfAllSixTypesSavesAndLoadsBack()
		{
			// A Guid in "N" format gives a unique file name without dashes for each run.
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".stp");
			using (WindowDriver driver = new WindowDriver())
			{
				// New adds under the selected node, so selecting the root places an action at top
				// level. Selecting scriptNode nests the next action under the script.
				driver.Tree.SelectedNode = driver.Tree.Nodes[0];
				SetupAction setup = (SetupAction)driver.New("Setup").Tag;
				// Server with a comma and port, and a password with a space, must both come back
				// as written.
				setup.Server = "host,1433";
				setup.Database = "db";
				setup.Mode = SetupAction.AuthenticationMode.SQLServer;
				setup.UserName = "user";
				setup.Password = "pass word";
				driver.Tree.SelectedNode = driver.Tree.Nodes[0];
				TreeNode scriptNode = driver.New("SQL Script");
				SQLScriptAction script = (SQLScriptAction)scriptNode.Tag;
				// Angle brackets, an ampersand and a line break must survive the file unchanged.
				script.SQL = "UPDATE T SET A = '<&>'\nWHERE B = 1";
				script.EncaseInTransaction = true;
				driver.Tree.SelectedNode = scriptNode;
				VariableAction variables = (VariableAction)driver.New("Global Variables").Tag;
				// Arguments are name, type, value and comment. The empty comment of Key shows up
				// as a trailing tab in WriteToString.
				variables.VariableInstances.Add(new VariableInstance("Count", "Int32", "7", "a comment"));
				variables.VariableInstances.Add(new VariableInstance("Key", "Guid", "0f8fad5b-d9cb-469f-a165-70867728950e", ""));
				driver.Tree.SelectedNode = scriptNode;
				PlainCodeAction plain = (PlainCodeAction)driver.New("Code - Plain").Tag;
				plain.Code = "public void Run()\n{\n\tWriteLine(\"x\");\n}";
				plain.Active = false;
				driver.Tree.SelectedNode = driver.Tree.Nodes[0];
				ChangeValueCodeAction modify = (ChangeValueCodeAction)driver.New("Code - Modify Column").Tag;
				modify.SQL.ReadFromString("T|TOP 5|ID AS K|V||V > 0");
				driver.Tree.SelectedNode = driver.Tree.Nodes[0];
				ResultAction result = (ResultAction)driver.New("Present Results").Tag;
				result.Query = "SELECT * FROM T";
				// The combo's text names the configuration that btnSaveConfig_Click saves, here
				// with every action's current Active state.
				driver.Configurations.Text = "Only";
				Click(driver, "btnSaveConfig_Click");
				// Saves while the window exists; the using block then disposes it before the file
				// is read back.
				driver.Window.SaveToFile(file);
			}

			TreeView trv = new TreeView();
			ComboBox cbo = new ComboBox();
			using (FileStream stream = File.OpenRead(file))
			{
				// LoadFromFile is static and fills a bare tree and combo, so loading is checked
				// without a window.
				MainWindow.LoadFromFile(stream, trv, cbo);
			}
			File.Delete(file);

			TreeNode root = trv.Nodes[0];
			// Names reads each action's type name rather than the node text, in tree order; Global
			// Variables and Code - Plain sit under the script node.
			Assert.Equal(new string[] { "Setup", "SQL Script", "Code - Modify Column", "Present Results" }, Names(root.Nodes));
			Assert.Equal(new string[] { "Global Variables", "Code - Plain" }, Names(root.Nodes[1].Nodes));
			SetupAction setupBack = (SetupAction)root.Nodes[0].Tag;
			Assert.Equal(new string[] { "host,1433", "db", "SQLServer", "user", "pass word" }, new string[] { setupBack.Server, setupBack.Database, setupBack.Mode.ToString(), setupBack.UserName, setupBack.Password });
			SQLScriptAction scriptBack = (SQLScriptAction)root.Nodes[1].Tag;
			Assert.Equal("UPDATE T SET A = '<&>'\nWHERE B = 1", scriptBack.SQL);
			Assert.True(scriptBack.EncaseInTransaction);
			VariableAction variablesBack = (VariableAction)root.Nodes[1].Nodes[0].Tag;
			// Instances are written one per line with tab-separated fields, and an unparsed value
			// is not involved here.
			Assert.Equal("Count\tInt32\t7\ta comment\nKey\tGuid\t0f8fad5b-d9cb-469f-a165-70867728950e\t", variablesBack.VariableInstances.WriteToString());
			PlainCodeAction plainBack = (PlainCodeAction)root.Nodes[1].Nodes[1].Tag;
			Assert.Equal("public void Run()\n{\n\tWriteLine(\"x\");\n}", plainBack.Code);
			Assert.False(plainBack.Active);
			Assert.Equal("T|TOP 5|ID AS K|V||V > 0", ((ChangeValueCodeAction)root.Nodes[2].Tag).SQL.WriteToString());
			Assert.Equal("SELECT * FROM T", ((ResultAction)root.Nodes[3].Tag).Query);
			// The combo's items are ActionActiveConfig objects named as they were saved.
			Assert.Equal("Only", ((ActionActiveConfig)cbo.Items[0]).Name);
		}

		[Fact]
		public void ConfigurationSavesAndAppliesActiveStates()
		{
			using (WindowDriver driver = new WindowDriver())
			{
				driver.Tree.SelectedNode = driver.Tree.Nodes[0];
				IAction first = (IAction)driver.New("SQL Script").Tag;
				driver.Tree.SelectedNode = driver.Tree.Nodes[0];
				TreeNode secondNode = driver.New("SQL Script");
				driver.Configurations.Text = "All";
				Click(driver, "btnSaveConfig_Click");
				driver.Tree.SelectedNode = secondNode;
				// Toggles the selected second script to inactive after "All" was saved with both
				// scripts active.
				Click(driver, "isActiveToolStripMenuItem_Click");
				Assert.False(((IAction)secondNode.Tag).Active);
				// Clearing the selection first makes the new text a second configuration, as the
				// count of 2 confirms.
				driver.Configurations.SelectedItem = null;
				driver.Configurations.Text = "First only";
				Click(driver, "btnSaveConfig_Click");
				Assert.Equal(2, driver.Configurations.Items.Count);

				driver.Configurations.SelectedIndex = 0;
				// DoEvents lets pending window messages run before the active states are checked.
				Application.DoEvents();
				Assert.True(((IAction)secondNode.Tag).Active);
				// Active nodes are drawn black and inactive ones gray.
				Assert.Equal(System.Drawing.Color.Black, secondNode.ForeColor);
				driver.Configurations.SelectedIndex = 1;
				Application.DoEvents();
				Assert.False(((IAction)secondNode.Tag).Active);
				Assert.True(first.Active);
				Assert.Equal(System.Drawing.Color.Gray, secondNode.ForeColor);
			}
		}

		[Fact]
		public void CopyAndPasteGiveTheBranchNewIDs()
		{
			using (WindowDriver driver = new WindowDriver())
			{
				driver.Tree.SelectedNode = driver.Tree.Nodes[0];
				TreeNode parent = driver.New("SQL Script");
				driver.Tree.SelectedNode = parent;
				driver.New("Code - Plain");
				driver.Tree.SelectedNode = parent;
				Click(driver, "copyToolStripMenuItem_Click");
				driver.Tree.SelectedNode = driver.Tree.Nodes[0];
				// The root has no parent to paste before, so Paste Before is disabled there.
				Assert.False(driver.Field<ToolStripMenuItem>("pasteBeforeToolStripMenuItem").Enabled);
				// Pastes the copied branch as the root's last child, with the Code - Plain child
				// included.
				Click(driver, "pasteToolStripMenuItem_Click");
				Assert.Equal(2, driver.Tree.Nodes[0].Nodes.Count);
				TreeNode copy = driver.Tree.Nodes[0].Nodes[1];
				Assert.Equal("Code - Plain", copy.Nodes[0].Text);
				// The copy and its child get new IDs, so they never share an ID with the
				// originals.
				Assert.NotEqual(((IAction)parent.Tag).ID, ((IAction)copy.Tag).ID);
				Assert.NotEqual(((IAction)parent.Nodes[0].Tag).ID, ((IAction)copy.Nodes[0].Tag).ID);

				driver.Tree.SelectedNode = parent;
				// Pasting before the parent inserts at its index and moves it to index 1. The cut
				// below leaves two children.
				Click(driver, "pasteBeforeToolStripMenuItem_Click");
				Assert.Equal(3, driver.Tree.Nodes[0].Nodes.Count);
				Assert.Same(parent, driver.Tree.Nodes[0].Nodes[1]);
				driver.Tree.SelectedNode = parent;
				Click(driver, "cutToolStripMenuItem_Click");
				Assert.Equal(2, driver.Tree.Nodes[0].Nodes.Count);
			}
		}

		[Fact]
		public void DragMovesUnderTheTargetAndWithControlBeforeIt()
		{
			using (WindowDriver driver = new WindowDriver())
			{
				TreeNode root = driver.Tree.Nodes[0];
				driver.Tree.SelectedNode = root;
				TreeNode first = driver.New("SQL Script");
				driver.Tree.SelectedNode = root;
				TreeNode second = driver.New("Code - Plain");
				driver.Tree.SelectedNode = root;
				TreeNode third = driver.New("Present Results");

				// Key state 1 is the left mouse button alone, which makes the dragged node a child
				// of the target.
				driver.Drop(third, first, 1);
				Assert.Same(first, third.Parent);
				// Adding 8, the Control key, puts third before second at the root: first, third,
				// second.
				driver.Drop(third, second, 1 | 8);
				Assert.Same(root, third.Parent);
				Assert.Equal(1, third.Index);
				driver.Drop(second, third, 1);
				// Dropping third onto second, now its own child, is expected to leave the tree as
				// it is.
				driver.Drop(third, second, 1);
				Assert.Same(third, second.Parent);
				Assert.Same(root, third.Parent);
				string before = Shape(root);
				// Dragging over no node is refused, and dropping there changes nothing.
				Assert.Equal(DragDropEffects.None, driver.DragOver(first, null, 1));
				driver.Drop(first, null, 1);
				Assert.Equal(before, Shape(root));
			}
		}

		[Fact]
		public void EveryTypesPageOpensAndVariableRowsReachTheAction()
		{
			using (WindowDriver driver = new WindowDriver())
			{
				foreach (string type in new string[] { "Setup", "SQL Script", "Code - Plain", "Code - Modify Column", "Present Results", "Global Variables" })
				{
					driver.Tree.SelectedNode = driver.Tree.Nodes[0];
					driver.New(type);
					// A double-click opens the selected action's page in a new tab, which is
					// checked before the next type is added.
					Click(driver, "trvActions_DoubleClick");
					Assert.IsAssignableFrom<ActionPageBase>(driver.Pages.SelectedTab.Controls[0]);
				}
				// One tab per action type, six in all.
				Assert.Equal(6, driver.Pages.TabCount);
				// Renaming the node must rename both the action and its open tab.
				driver.Handle("trvActions_AfterLabelEdit", driver.Tree, new NodeLabelEditEventArgs(driver.Tree.SelectedNode, "Renamed"));
				Assert.Equal("Renamed", ((IAction)driver.Tree.SelectedNode.Tag).Name);
				Assert.Equal("Renamed", driver.Pages.SelectedTab.Text);
				VariableAction variables = (VariableAction)driver.Tree.SelectedNode.Tag;
				// The grid is the first control inside the page control, which is the first
				// control on the tab.
				DataGridView grid = (DataGridView)driver.Pages.SelectedTab.Controls[0].Controls[0];
				grid.Rows.Add("Limit", "Int32", "12", "rows");
				// "x" is no Int32, and closing the tab stores it as 0, as the string below shows.
				grid.Rows.Add("Bad", "Int32", "x", "");
				// Closing the tab writes the grid rows back into the action's VariableInstances.
				Click(driver, "btnCloseTab_Click");
				Assert.Equal("Limit\tInt32\t12\trows\nBad\tInt32\t0\t", variables.VariableInstances.WriteToString());
			}
		}

		[Fact]
		public void NewAndOpenClearThePagesWhileABoxOnOneHasTheFocus()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".stp");
			try
			{
				using (WindowDriver driver = new WindowDriver())
				{
					driver.Tree.SelectedNode = driver.Tree.Nodes[0];
					driver.New("SQL Script");
					driver.Window.SaveToFile(file);
					// A focused box on an open page must not stop New or Open from closing every
					// page.
					FocusServerBoxOnANewSetupPage(driver);
					Click(driver, "newToolStripMenuItem_Click");
					Assert.Equal(0, driver.Pages.TabCount);
					// "Root()" is a root with no children.
					Assert.Equal("Root()", Shape(driver.Tree.Nodes[0]));
					FocusServerBoxOnANewSetupPage(driver);
					driver.Window.LoadFromFile(file);
					Assert.Equal(0, driver.Pages.TabCount);
					Assert.Equal(new string[] { "SQL Script" }, Names(driver.Tree.Nodes[0].Nodes));
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		private static void FocusServerBoxOnANewSetupPage(WindowDriver driver)
		{
			driver.Tree.SelectedNode = driver.Tree.Nodes[0];
			driver.New("Setup");
			Click(driver, "trvActions_DoubleClick");
			// Find with true searches nested controls, since txtServer sits inside the page
			// control.
			Control box = driver.Pages.SelectedTab.Controls.Find("txtServer", true)[0];
			box.Focus();
			// Focus takes effect only on a shown, focusable control, so the assertion checks the
			// setup really holds.
			Assert.True(box.Focused);
		}

		/// <summary>
		/// The branch's order and parents, as "name(children...)".
		/// </summary>
		private static string Shape(TreeNode node)
		{
			// For example, a Root holding A, which holds B, gives "Root(A(B()))", so both order
			// and nesting are compared.
			string shape = node.Text + "(";
			foreach (TreeNode child in node.Nodes) shape += Shape(child);
			return shape + ")";
		}

		private static string[] Names(TreeNodeCollection nodes)
		{
			List<string> names = new List<string>();
			// Uses the action's type name, so renamed nodes still compare by type.
			foreach (TreeNode node in nodes) names.Add(((IAction)node.Tag).ActionType.Name);
			return names.ToArray();
		}

		private static void Click(WindowDriver driver, string handler)
		{
			// Calls the named handler with null event arguments.
			driver.Click(handler, null);
		}
	}
}
