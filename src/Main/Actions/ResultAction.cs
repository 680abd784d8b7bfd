using System;
using System.Xml;
using SQLTree.Data;
using SQLTree.Utilities;

namespace SQLTree.Main.Actions
{
	/// <summary>
	/// Runs its query, with the variables injected, and presents the rows to the user as
	/// messages: a line of column names, then a line for each row.
	/// </summary>
	public class ResultAction : ActionBase
	{
		protected string msQuery = "";

		public ResultAction(ResultActionType actionType, string name)
			: base(actionType, name)
		{
		}

		public override bool TransactionsValid { get { return false; } }

		public string Query
		{
			get { return msQuery; }
			set
			{
				if (msQuery == value)
				{
					return;
				}
				msQuery = value;
				FireDataChanged();
			}
		}

		public override void ReadValueFromXml(XmlReader reader, bool keepIDs)
		{
			if (reader.Name == "Query")
			{
				msQuery = (string)Xml.ReadValue(reader, typeof(string), XmlFormat.Normal);
				return;
			}
			base.ReadValueFromXml(reader, keepIDs);
		}

		public override void SaveToXml(XmlWriter writer)
		{
			base.SaveToXml(writer);
			writer.WriteStartElement("Query");
			writer.WriteString(msQuery);
			writer.WriteEndElement();
		}

		public override void Execute(ExecutionEngine engine)
		{
			IDataAccessor da = engine.GetDataAccessor();
			VariableInstanceCollection vic = engine.GetVariables();
			string sql = VariableAction.InjectVariableValues(vic, msQuery);

			// GetDBOColumnInfos may rewrite the text it is given, so it gets a copy.
			string schemaSql = sql;
			DBOInfo.ColumnInfo[] columns = da.GetDBOColumnInfos(ref schemaSql);
			object[][] rows = da.GetDataRaw(sql);

			string[] names = new string[columns.Length];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = columns[i].Name;
			}
			engine.PostMessage(this, ActionMessageType.Info, String.Join(" | ", names));
			foreach (object[] row in rows)
			{
				engine.PostMessage(this, ActionMessageType.Info, FormatRow(row));
			}
		}

		private static string FormatRow(object[] row)
		{
			string[] values = new string[row.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = row[i] is DBNull ? "NULL" : Convert.ToString(row[i], System.Globalization.CultureInfo.InvariantCulture);
			}
			return String.Join(" | ", values);
		}
	}
}
