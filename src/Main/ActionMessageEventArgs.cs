using SQLTree.Main.Actions;

namespace SQLTree.Main
{
	/// <summary>
	/// A message posted by an action while it runs. A message with an ID replaces the earlier
	/// message of the same action with that ID; a null ID always adds a new message.
	/// </summary>
	public class ActionMessageEventArgs : ActionEventArgs
	{
		private ActionMessageType mType;
		private string msMessage;
		private string msID;

		public ActionMessageEventArgs(IAction action, ActionMessageType type, string message, string id)
			: base(action)
		{
			mType = type;
			msMessage = message;
			msID = id;
		}

		public ActionMessageType Type { get { return mType; } }
		public string Message { get { return msMessage; } }
		public string ID { get { return msID; } }
	}
}
