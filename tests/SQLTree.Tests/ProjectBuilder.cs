using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SQLTree.Main;
using SQLTree.Main.Actions;

namespace SQLTree.Tests
{
	/// <summary>
	/// Makes actions through their types, as the New menu does, and runs them as Build > Run
	/// does: compiled into one engine, then executed in the progress dialog.
	/// </summary>
	public static class ProjectBuilder
	{
		private static Dictionary<string, IActionType> mTypes;

		public static T Create<T>(string typeName, string name) where T : IAction
		{
			if (mTypes == null)
			{
				mTypes = MainWindow.LoadActionsAsDictionary();
			}
			return (T)mTypes[typeName].CreateNewAction(name);
		}

		public static VariableAction Variables(params string[] nameTypeValue)
		{
			VariableAction variables = Create<VariableAction>("Global Variables", "Variables");
			for (int i = 0; i < nameTypeValue.Length; i += 3)
			{
				variables.VariableInstances.Add(new VariableInstance(nameTypeValue[i], nameTypeValue[i + 1], nameTypeValue[i + 2], ""));
			}
			return variables;
		}

		public static SQLScriptAction Script(string sql)
		{
			SQLScriptAction script = Create<SQLScriptAction>("SQL Script", "Script");
			script.SQL = sql;
			return script;
		}

		/// <summary>
		/// Compiles the actions into one new engine, from the program's own folder as the README's
		/// start runs it.
		/// </summary>
		public static ExecutionEngine Compile(IAction[] actions)
		{
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			ExecutionEngine engine = new ExecutionEngine();
			foreach (IAction action in actions)
			{
				action.Compile(engine);
			}
			return engine;
		}

		/// <summary>
		/// Runs unattended and returns the dialog's messages, each "action: message". A failing
		/// action ends the run at once: the handler below comes before the dialog's own, so no
		/// Abort/Retry/Ignore box waits for a click.
		/// </summary>
		public static List<string> Run(params IAction[] actions)
		{
			ExecutionEngine engine = Compile(actions);
			engine.ActionError += delegate(object sender, ActionErrorEventArgs args)
			{
				throw new Exception("Unattended run ended: " + args.Action.Name + " failed", args.Exception);
			};
			using (ExecuteProgress progress = new ExecuteProgress(engine, actions, true))
			{
				progress.ShowDialog();
				List<string> lines = new List<string>();
				foreach (ListViewItem item in ((ListView)progress.Controls.Find("lvMessages", true)[0]).Items)
				{
					lines.Add(item.SubItems[0].Text + ": " + item.SubItems[2].Text);
				}
				return lines;
			}
		}
	}
}
