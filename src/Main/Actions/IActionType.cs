/*
 * Describes one kind of action: it creates new actions and their editor pages, gives a display
 * name and icons, and lists its global options and commands.
 */
using System.Collections.Generic;

namespace SQLTree.Main.Actions
{
	public interface IActionType
	{
		IAction CreateNewAction();
		IAction CreateNewAction(string name);
		ActionPageBase CreateNewActionPage(IAction action);

		string Name { get; }
		System.Drawing.Icon Icon { get; }
		System.Drawing.Icon IconSelected { get; }

		List<GlobalOption> GlobalOptions { get; }
		List<IGlobalCommand> GlobalCommands { get; }
	}
}
