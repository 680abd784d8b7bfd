/*
 * Contract for one step in a project: it raises DataChanged on edits, can be switched on or off
 * and wrapped in a transaction, saves to and loads from XML, reports validation errors into a
 * list, and is compiled and then executed against an ExecutionEngine.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace SQLTree.Main.Actions
{
	public interface IAction
	{
		event EventHandler DataChanged;

		bool Active { get; set; }
		bool TransactionsValid { get; }
		bool EncaseInTransaction { get; set; }

		Guid ID { get; }
		string Name { get; set; }
		IActionType ActionType { get; }

		void ValidateForGenerateExecutable(List<Exception> errors);

		void SaveToXml(XmlWriter writer);
		void ReadFromXml(XmlReader reader, bool keepIDs);

		void Compile(ExecutionEngine engine);
		void Execute(ExecutionEngine engine);
	}
}
