/*
 * A global command runs on an action only when IsValidForAction accepts it, and its provider
 * supplies the actions it can see.
 */
using System.Collections.Generic;

namespace SQLTree.Main.Actions
{
	public interface IGlobalCommand
	{
		string Name { get; }
		string Description { get; }
		IGlobalCommandProvider Provider { get; set; }

		bool IsValidForAction(IAction action);
		void Execute(IAction action);
	}

	public interface IGlobalCommandProvider
	{
		List<IAction> GetActions();
	}
}
