/*
 * Shared delegates for action execution events, carrying general, message or error arguments, plus
 * enums for message severity and for whether startup creates a new project or loads the last one.
 */
namespace SQLTree.Main
{
	public delegate void ExecuteActionDelegate(object sender, ActionEventArgs args);
	public delegate void ExecuteActionMessageDelegate(object sender, ActionMessageEventArgs args);
	public delegate void ExecuteActionErrorDelegate(object sender, ActionErrorEventArgs args);

	public enum ActionMessageType
	{
		Error,
		Warning,
		Info,
		Progress
	}

	public enum StartupProjectSource
	{
		New,
		LoadLast
	}
}
