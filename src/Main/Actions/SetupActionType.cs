/*
 * Describes the Setup action type: it makes SetupAction objects, builds their editing page, and
 * offers one global command that shows the Query Sandbox.
 */
using System.Collections.Generic;
using SQLTree.Main.Resources;

namespace SQLTree.Main.Actions
{
	/// <summary>
	/// Action type for "Setup"; creates SetupAction and its page, and offers the Query Sandbox.
	/// </summary>
	public class SetupActionType : ActionTypeBase
	{
		/// <summary>
		/// Filled once in the constructor; GlobalCommands hands out this same list each time.
		/// </summary>
		private List<IGlobalCommand> mGlobalCommands = new List<IGlobalCommand>();

		public SetupActionType()
		{
			mGlobalCommands.Add(new ShowQuerySandboxGlobalCommand());
		}

		public override IAction CreateNewAction(string name)
		{
			return new SetupAction(this, name);
		}

		public override ActionPageBase CreateNewActionPage(IAction action)
		{
			// The cast throws when the action passed is not a SetupAction.
			SetupActionPage page = new SetupActionPage((SetupAction)action);
			return page;
		}

		public override string Name
		{
			get { return "Setup"; }
		}

		public override System.Drawing.Icon Icon
		{
			get { return ResoucreManager.GetIcon("Setup"); }
		}

		public override List<IGlobalCommand> GlobalCommands
		{
			get { return mGlobalCommands; }
		}
	}
}
