/*
 * Registers the "SQL Script" action type, creating SQLScriptAction instances and their editor
 * pages and supplying the icon.
 */
namespace SQLTree.Main.Actions
{
	public class SQLScriptActionType : ActionTypeBase
	{
		public override IAction CreateNewAction(string name)
		{
			return new SQLScriptAction(this, name);
		}

		public override ActionPageBase CreateNewActionPage(IAction action)
		{
			// Passing an action that is not an SQLScriptAction makes this cast throw.
			SQLScriptActionPage page = new SQLScriptActionPage((SQLScriptAction)action);
			return page;
		}

		public override string Name
		{
			get { return "SQL Script"; }
		}

		public override System.Drawing.Icon Icon
		{
			get
			{
				return SQLTree.Main.Resources.ResoucreManager.GetIcon("SQL Script");
			}
		}
	}
}
