using System;
using SQLTree.Main.Actions;

namespace SQLTree.Main
{
	/// <summary>
	/// Names the action that an execution event is about.
	/// </summary>
	public class ActionEventArgs : EventArgs
	{
		private IAction mAction;

		public ActionEventArgs(IAction action)
		{
			mAction = action;
		}

		public IAction Action { get { return mAction; } }
	}
}
