using System;
using System.Collections.Generic;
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
		/// Runs unattended and returns the dialog's messages; code actions compile against
		/// SQLTree.exe in the current folder, as in the program's own folder.
		/// </summary>
		public static List<string> Run(params IAction[] actions)
		{
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			ExecutionEngine engine = new ExecutionEngine();
			foreach (IAction action in actions)
			{
				action.Compile(engine);
			}
			using (ExecuteProgress progress = new ExecuteProgress(engine, actions, true))
			{
				progress.ShowDialog();
				return progress.MessageLines;
			}
		}
	}
}
