/*
 * Registers the "Global Variables" action type, creating VariableAction instances and their editor
 * pages and supplying the icon.
 */
namespace SQLTree.Main.Actions
{
	public class VariableActionType : ActionTypeBase
	{
		public override IAction CreateNewAction(string name)
		{
			return new VariableAction(this, name);
		}

		public override ActionPageBase CreateNewActionPage(IAction action)
		{
			// The cast throws if the action passed is not a VariableAction.
			VariableActionPage page = new VariableActionPage((VariableAction)action);
			return page;
		}

		public override string Name
		{
			get { return "Global Variables"; }
		}

		public override System.Drawing.Icon Icon
		{
			get
			{
				return SQLTree.Main.Resources.ResoucreManager.GetIcon("Variable");
			}
		}
	}
}
