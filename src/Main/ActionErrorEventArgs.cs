using System;
using SQLTree.Main.Actions;

namespace SQLTree.Main
{
	/// <summary>
	/// An action's failure. The handler answers by setting Retry or Ignore; leaving both false
	/// aborts.
	/// </summary>
	public class ActionErrorEventArgs : ActionEventArgs
	{
		private Exception mException;
		private bool mbRetry;
		private bool mbIgnore;

		public ActionErrorEventArgs(IAction action, Exception exception)
			: base(action)
		{
			mException = exception;
		}

		public Exception Exception { get { return mException; } }
		public bool Retry { get { return mbRetry; } set { mbRetry = value; } }
		public bool Ignore { get { return mbIgnore; } set { mbIgnore = value; } }
	}
}
