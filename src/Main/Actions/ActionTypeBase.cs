using System.Collections.Generic;

namespace SQLTree.Main.Actions
{
	/// <summary>
	/// Base of the action types. A new action without a name is named after its type; a type
	/// has no selected icon, options or commands unless it overrides them.
	/// </summary>
	public abstract class ActionTypeBase : IActionType
	{
		public IAction CreateNewAction()
		{
			return CreateNewAction(Name);
		}

		public abstract IAction CreateNewAction(string name);
		public abstract ActionPageBase CreateNewActionPage(IAction action);

		public abstract string Name { get; }
		public abstract System.Drawing.Icon Icon { get; }

		public virtual System.Drawing.Icon IconSelected
		{
			get { return null; }
		}

		public virtual List<GlobalOption> GlobalOptions
		{
			get { return null; }
		}

		public virtual List<IGlobalCommand> GlobalCommands
		{
			get { return null; }
		}
	}
}
