using System.Windows.Forms;

namespace SQLTree.Main.Actions
{
	/// <summary>
	/// Base of the action pages shown in the main window's tabs. Activate fills the page from its
	/// action; Deactivate writes the page's edits back to the action.
	/// </summary>
	public class ActionPageBase : UserControl
	{
		public virtual void Activate()
		{
		}

		public virtual void Deactivate()
		{
		}
	}
}
