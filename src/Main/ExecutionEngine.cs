using System;
using System.Collections.Generic;
using SQLTree.Data;
using SQLTree.Main.Actions;
using SQLTree.Utilities;

namespace SQLTree.Main
{
	/// <summary>
	/// Runs compiled actions in order. Data is shared by the actions of one run: "DataAccessor"
	/// holds the IDataAccessor that a setup action made, "Variables" the variables. A failing
	/// action asks Abort/Retry/Ignore through the ActionError event, unless the action already
	/// asked about that error and was answered Abort; with no handler it aborts.
	/// </summary>
	public class ExecutionEngine
	{
		private Dictionary<string, object> mData = new Dictionary<string, object>();
		private bool mbStopOnNextAction;
		private Exception mAbortedError;

		public event ExecuteActionDelegate ActionStarted;
		public event ExecuteActionDelegate ActionFinished;
		public event ExecuteActionMessageDelegate ActionMessage;
		public event ExecuteActionErrorDelegate ActionError;

		public Dictionary<string, object> Data
		{
			get { return mData; }
		}

		/// <summary>
		/// The accessor that a setup action stored; throws when no setup action has run.
		/// </summary>
		public IDataAccessor GetDataAccessor()
		{
			if (!mData.ContainsKey("DataAccessor"))
			{
				throw new Exception("Data Source has not been set.\nPlease make sure you have added a setup action");
			}
			return (IDataAccessor)mData["DataAccessor"];
		}

		/// <summary>
		/// The variables that the variable actions compiled, or null when there are none.
		/// </summary>
		public VariableInstanceCollection GetVariables()
		{
			return mData.ContainsKey("Variables") ? (VariableInstanceCollection)mData["Variables"] : null;
		}

		public void PostMessage(IAction action, ActionMessageType type, string message)
		{
			PostMessage(action, type, message, null);
		}

		public void PostMessage(IAction action, ActionMessageType type, string message, string id)
		{
			if (ActionMessage != null)
			{
				ActionMessage(this, new ActionMessageEventArgs(action, type, message, id));
			}
		}

		/// <summary>
		/// The action that is running finishes; the run stops before the next one.
		/// </summary>
		public void StopOnNextAction()
		{
			mbStopOnNextAction = true;
		}

		public void QueryError(IAction action, Exception exception, ref bool retry, ref bool ignore)
		{
			ActionErrorEventArgs args = new ActionErrorEventArgs(action, exception);
			if (ActionError != null)
			{
				ActionError(this, args);
			}
			retry = args.Retry;
			ignore = args.Ignore;
			if (!retry && !ignore)
			{
				mAbortedError = exception;
			}
		}

		/// <summary>
		/// Returns false when the run was aborted or stopped. The data accessor is disposed when
		/// the run ends, however it ends.
		/// </summary>
		public bool Execute(IAction[] actions)
		{
			try
			{
				foreach (IAction action in actions)
				{
					if (mbStopOnNextAction)
					{
						PostMessage(action, ActionMessageType.Warning, "Stopped before this action");
						return false;
					}
					if (ActionStarted != null)
					{
						ActionStarted(this, new ActionEventArgs(action));
					}
					if (!ExecuteAction(action))
					{
						return false;
					}
				}
				return true;
			}
			finally
			{
				if (mData.ContainsKey("DataAccessor"))
				{
					((IDisposable)mData["DataAccessor"]).Dispose();
					mData.Remove("DataAccessor");
				}
			}
		}

		private bool ExecuteAction(IAction action)
		{
			while (true)
			{
				try
				{
					action.Execute(this);
					if (ActionFinished != null)
					{
						ActionFinished(this, new ActionEventArgs(action));
					}
					return true;
				}
				catch (Exception e)
				{
					PostMessage(action, ActionMessageType.Error, TidBits.GetFullErrorString(e).TrimEnd());
					// An error that the action already put to the user and was aborted is not asked again.
					if (e == mAbortedError)
					{
						return false;
					}
					bool retry = false;
					bool ignore = false;
					QueryError(action, e, ref retry, ref ignore);
					if (ignore)
					{
						return true;
					}
					if (!retry)
					{
						return false;
					}
				}
			}
		}
	}
}
