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
			// A new project, whatever the last one that this user's settings load at start.
			typeof(MainWindow).GetMethod("ResetProject", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Window, null);
			Application.DoEvents();
		}

		public T Field<T>(string name)
		{
			return (T)typeof(MainWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Window);
		}

		/// <summary>
		/// Calls the window's event handler with the sender and arguments that its event gives.
		/// </summary>
		public void Handle(string handler, object sender, EventArgs args)
		{
			typeof(MainWindow).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Window, new object[] { sender, args });
		}

		public void Click(string handler, object sender)
		{
			Handle(handler, sender, EventArgs.Empty);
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

		/// <summary>
		/// Drags the node over the target, or with none over empty space below the nodes, as the
		/// tree's DragOver handler sees it.
		/// </summary>
		private DragEventArgs Drag(TreeNode node, TreeNode target, int keyState)
		{
			System.Drawing.Point point = Tree.PointToScreen(target == null ? new System.Drawing.Point(100, Tree.Height - 5) : new System.Drawing.Point(target.Bounds.X + 2, target.Bounds.Y + target.Bounds.Height / 2));
			DragEventArgs args = new DragEventArgs(new DataObject(node), keyState, point.X, point.Y, DragDropEffects.Move | DragDropEffects.Link, DragDropEffects.None);
			typeof(MainWindow).GetField("mDragNode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Window, node);
			Handle("trvActions_DragOver", Tree, args);
			return args;
		}

		/// <summary>
		/// The effect that DragOver shows.
		/// </summary>
		public DragDropEffects DragOver(TreeNode node, TreeNode target, int keyState)
		{
			return Drag(node, target, keyState).Effect;
		}

		/// <summary>
		/// Drags, and drops where the effect is not None.
		/// </summary>
		public void Drop(TreeNode node, TreeNode target, int keyState)
		{
			DragEventArgs args = Drag(node, target, keyState);
			if (args.Effect != DragDropEffects.None)
			{
				Handle("trvActions_DragDrop", Tree, args);
			}
		}

		public void Dispose()
		{
			typeof(MainWindow).GetField("mbDataChanged", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Window, false);
			Window.Close();
			Window.Dispose();
		}
	}
}
