/*
 * Defines the result presentation action kind: it creates ResultAction objects and
 * ResultActionPage editors, with a fixed name and icon.
 */
using System.Collections.Generic;
using SQLTree.Main.Resources;


namespace SQLTree.Main.Actions
{
	public class ResultActionType : ActionTypeBase
	{
		public override IAction CreateNewAction(string name)
		{
			return new ResultAction(this, name);
		}

		public override ActionPageBase CreateNewActionPage(IAction action)
		{
			ResultActionPage page = new ResultActionPage((ResultAction)action);
			return page;
		}

		public override string Name
		{
			get { return "Present Results"; }
		}

		public override System.Drawing.Icon Icon
		{
			get { return ResoucreManager.GetIcon("Result"); }
		}

		public override List<IGlobalCommand> GlobalCommands
		{
			// This returns null rather than an empty list, so callers must check for null.
			get { return null; }
		}
	}
}
