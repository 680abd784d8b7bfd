using System;
using System.Reflection;
using System.Windows.Forms;
using SQLTree.Main;

namespace SQLTree.Tests
{
	/// <summary>
	/// Opens the main window and works it as a user does, through its own menu handlers.
	/// </summary>
	public class WindowDriver : IDisposable
	{
		public readonly MainWindow Window;

		public WindowDriver()
		{
			Window = new MainWindow();
			Window.Show();
			Application.DoEvents();
		}

		public T Field<T>(string name)
		{
			return (T)typeof(MainWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Window);
		}

		public void Click(string handler, object sender)
		{
			typeof(MainWindow).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Window, new object[] { sender, EventArgs.Empty });
			Application.DoEvents();
		}

		public TreeView Tree { get { return Field<TreeView>("trvActions"); } }
		public ComboBox Configurations { get { return Field<ComboBox>("cboConfiguration"); } }
		public TabControl Pages { get { return Field<TabControl>("tcPages"); } }

		/// <summary>
		/// Context menu New > type name, under the selected node; ends the label edit it starts.
		/// </summary>
		public TreeNode New(string typeName)
		{
			foreach (ToolStripItem item in Field<ToolStripMenuItem>("newActionToolStripMenuItem").DropDownItems)
			{
				if (item.Text == typeName)
				{
					Click("mi_Click", item);
					TreeNode node = Tree.SelectedNode;
					node.EndEdit(false);
					Application.DoEvents();
					return node;
				}
			}
			throw new ArgumentException(typeName);
		}

		public void Dispose()
		{
			typeof(MainWindow).GetField("mbDataChanged", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Window, false);
			Window.Close();
			Window.Dispose();
		}
	}
}
