/*
 * A script action holding one SQL text. The SQL property raises a data-changed event only on a
 * real change, and SaveToXml and ReadValueFromXml store the text in an element named SQL. Execute
 * injects the engine's variables into the text and runs it on the engine's data accessor,
 * optionally inside a transaction.
 */
using System;
using System.Xml;
using SQLTree.Data;
using SQLTree.Utilities;

namespace SQLTree.Main.Actions
{
	/// <summary>
	/// Executes its SQL, with the variables injected, against the setup action's connection.
	/// </summary>
	public class SQLScriptAction : ActionBase
	{
		protected string msSQL = "";

		public SQLScriptAction(SQLScriptActionType actionType, string name)
			: base(actionType, name)
		{
		}

		public string SQL
		{
			get { return msSQL; }
			set
			{
				if (msSQL == value)
				{
					return;
				}
				msSQL = value;
				FireDataChanged();
			}
		}

		public override void ReadValueFromXml(XmlReader reader, bool keepIDs)
		{
			if (reader.Name == "SQL")
			{
				msSQL = (string)Xml.ReadValue(reader, typeof(string), XmlFormat.Normal);
				return;
			}
			base.ReadValueFromXml(reader, keepIDs);
		}

		public override void SaveToXml(XmlWriter writer)
		{
			base.SaveToXml(writer);
			writer.WriteStartElement("SQL");
			writer.WriteString(msSQL);
			writer.WriteEndElement();
		}

		/// <summary>
		/// With Encase In Transaction, a failure rolls the script back before the error goes on.
		/// </summary>
		public override void Execute(ExecutionEngine engine)
		{
			IDataAccessor da = engine.GetDataAccessor();
			VariableInstanceCollection vic = engine.GetVariables();
			// Variables are substituted before any transaction opens, so a failure here begins
			// nothing and needs no rollback.
			string sql = VariableAction.InjectVariableValues(vic, msSQL);

			if (mbEncaseInTransaction)
			{
				da.BeginTransaction();
			}
			try
			{
				int count = da.Execute(sql);
				if (mbEncaseInTransaction)
				{
					da.CommitTransaction();
				}
				engine.PostMessage(this, ActionMessageType.Info, count + " rows affected");
			}
			catch
			{
				if (mbEncaseInTransaction)
				{
					try
					{
						// A failing rollback is swallowed so that the bare throw below rethrows
						// the script's own error, not the rollback's.
						da.RollbackTransaction();
					}
					catch
					{
					}
				}
				throw;
			}
		}
	}
}
