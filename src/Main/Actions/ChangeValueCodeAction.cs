/*
 * Runs user-written C# against each row of a table, updating one column per row. Compile turns the
 * code into an assembly, which is cached in mAssembly, and creates an ExecuteBase instance from
 * it. Execute then selects primary keys, reads each key's columns, passes them to ChangeValue and
 * writes any non-null result back. Compile must run before Execute. Setting the code, changing any
 * SQLSelectData setting or toggling the debug option clears the cached assembly so the next
 * Compile rebuilds it. Settings persist to XML as one pipe-delimited string plus the code text.
 */
using System;
using System.Collections.Generic;
using SQLTree.Data;
using System.Xml;
using System.CodeDom.Compiler;
using SQLTree.Utilities;
using Microsoft.CSharp;
using System.Windows.Forms;
using System.Reflection;
using System.Text.RegularExpressions;
using SQLTree.Main.Resources;

namespace SQLTree.Main.Actions
{
	public class ChangeValueCodeAction : ActionBase
	{
		/// <summary>
		/// Holds the SELECT settings for the action. A column entry may carry an alias, as in
		/// "t.Col AS Alias". Each setter reports changes to the owning action.
		/// </summary>
		public class SQLSelectData
		{
			#region Fields

			private ChangeValueCodeAction mAction;
			private string msTarget;
			private string msModifier;
			private string msPrimaryKeyData;
			private string msDataColumnData;
			private string[] mExtraColumns;
			private string msClause;
			/// <summary>
			/// Treated as whitespace both for trimming and for finding the last word in
			/// ExtractColumnName and ExtractColumn.
			/// </summary>
			private char[] trimChars = new char[] { '\n', '\r', '\t', ' ' };

			#endregion Fields

			public SQLSelectData(ChangeValueCodeAction action)
			{
				mAction = action;

				msTarget = "TargetTable";
				msModifier = "TOP 100";
				msPrimaryKeyData = "TargetTableId";
				msDataColumnData = "Column1";
				mExtraColumns = new string[] { "Column2", "Column3" };
				msClause = "NOT Column1 IS NULL";
			}

			#region Public Properties

			public string Target
			{
				get { return msTarget; }
				set
				{
					// Comparing before assigning keeps an unchanged value from discarding the
					// compiled assembly.
					if (msTarget == value) return;
					msTarget = value;
					mAction.SetSQLDataChanged();
				}
			}

			public string Modifier
			{
				get { return msModifier; }
				set
				{
					if (msModifier == value) return;
					msModifier = value;
					mAction.SetSQLDataChanged();
				}
			}

			public string PrimaryKeyData
			{
				get { return msPrimaryKeyData; }
				set
				{
					if (msPrimaryKeyData == value) return;
					msPrimaryKeyData = value;
					mAction.SetSQLDataChanged();
				}
			}

			public string DataColumnData
			{
				get { return msDataColumnData; }
				set
				{
					if (msDataColumnData == value) return;
					msDataColumnData = value;
					mAction.SetSQLDataChanged();
				}
			}

			public string[] ExtraColumns
			{
				get { return mExtraColumns; }
				set
				{
					// This is a reference comparison: a new array with equal contents counts as a
					// change, while editing the current array's elements in place sends no
					// notification.
					if (mExtraColumns == value) return;
					mExtraColumns = value;
					mAction.SetSQLDataChanged();
				}
			}

			public string Clause
			{
				get { return msClause; }
				set
				{
					if (msClause == value) return;
					msClause = value;
					mAction.SetSQLDataChanged();
				}
			}

			/// <summary>
			/// This is the expression part of the primary-key entry, which Execute uses in the SQL
			/// it builds.
			/// </summary>
			public string PrimaryKey
			{
				get { return ExtractColumn(msPrimaryKeyData); }
			}

			public string PrimaryKeyName
			{
				get { return ExtractColumnName(msPrimaryKeyData); }
			}

			public string DataColumn
			{
				get { return ExtractColumn(msDataColumnData); }
			}

			public string DataColumnName
			{
				get { return ExtractColumnName(msDataColumnData); }
			}

			#endregion Public Properties

			#region Public Methods

			/// <summary>
			/// Expects at least six '|'-separated fields; fewer throws IndexOutOfRangeException.
			/// Fields are assigned directly, bypassing the setters, so no change is reported. An
			/// empty fifth field gives an empty ExtraColumns array.
			/// </summary>
			public void ReadFromString(string str)
			{
				string[] split = str.Split('|');
				msTarget = split[0];
				msModifier = split[1];
				msPrimaryKeyData = split[2];
				msDataColumnData = split[3];
				mExtraColumns = split[4].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				msClause = split[5];
			}

			/// <summary>
			/// Field order must match ReadFromString. '|' and ',' are not escaped, so values
			/// containing them do not read back unchanged.
			/// </summary>
			public string WriteToString()
			{
				string[] arr = new string[6] {
					msTarget,
					msModifier,
					msPrimaryKeyData,
					msDataColumnData,
					string.Join(",", mExtraColumns),
					msClause };
				return string.Join("|", arr);
			}

			public override string ToString()
			{
				return WriteToString();
			}

			#endregion Public Methods

			#region Private Methods
			/// <summary>
			/// Returns the last whitespace-separated word: "t.Col AS Alias" gives "Alias", and
			/// "Column1" stays "Column1".
			/// </summary>
			private string ExtractColumnName(string column)
			{
				column = column.Trim(trimChars);
				int i = column.LastIndexOfAny(trimChars);
				if (i != -1)
				{
					column = column.Substring(i + 1);
				}
				return column;
			}
			/// <summary>
			/// Returns the expression before the last "AS", reduced to its last word: "t.Col AS
			/// Alias" gives "t.Col". The match is case-insensitive and takes "AS" only as a word
			/// between whitespace, so "AS" inside a name such as "LastName" does not split it.
			/// </summary>
			private string ExtractColumn(string column)
			{
				const string AS = "AS";

				column = column.Trim(trimChars);

				Match match = Regex.Match(column, @"\s" + AS + @"\s", RegexOptions.IgnoreCase | RegexOptions.RightToLeft);
				// Index + 1 skips the leading whitespace character, so the substring taken below
				// ends just before "AS".
				int i = match.Success ? match.Index + 1 : -1;
				if (i != -1)
				{
					string retVal = column.Substring(0, i);
					retVal = retVal.Trim(trimChars);
					int j = retVal.LastIndexOfAny(trimChars);
					if (j != -1)
					{
						retVal = retVal.Substring(j + 1);
					}
					return retVal;
				}
				else
				{
					return column;
				}
			}

			/// <summary>
			/// The order is key, data column, then extras. This becomes the row array handed to
			/// ChangeValue, and DoCompile maps each extra to the next data[index++].
			/// </summary>
			public string[] GetAllColumns()
			{
				string[] retVal = new string[2 + mExtraColumns.Length];
				retVal[0] = msPrimaryKeyData;
				retVal[1] = msDataColumnData;
				mExtraColumns.CopyTo(retVal, 2);
				return retVal;
			}

			public string[] GetAllColumnNames()
			{
				// GetAllColumns returns a fresh array, so rewriting its entries leaves the stored
				// settings untouched.
				string[] retVal = GetAllColumns();
				for (int i = 0; i < retVal.Length; i++)
				{
					retVal[i] = ExtractColumnName(retVal[i]);
				}
				return retVal;
			}

			#endregion Private Methods
		}

		protected SQLSelectData mSQLSelectData;
		protected Assembly mAssembly;
		/// <summary>
		/// Null until Compile succeeds. It keeps its previous instance when only the assembly is
		/// cleared.
		/// </summary>
		protected ExecuteBase mCompiledClass;

		protected string msCode = ChangeValueCodeAction.DefaultCode;

		public ChangeValueCodeAction(ChangeValueCodeActionType actionType, string name)
			: base(actionType, name)
		{
			mSQLSelectData = new SQLSelectData(this);
			// Dropping the assembly makes the next Compile rebuild it with or without debug
			// information, matching the new option.
			actionType.DebugInfo.ValueChanged += new EventHandler<GlobalOption.ValueChangedEventArgs>(DebugInfo_ValueChanged);
		}

		private void DebugInfo_ValueChanged(object sender, GlobalOption.ValueChangedEventArgs e)
		{
			mAssembly = null;
		}

		public SQLSelectData SQL
		{
			get { return mSQLSelectData; }
		}

		public string Code
		{
			get { return msCode; }
			set
			{
				if (msCode == value)
				{
					return;
				}
				msCode = value;
				// Unlike SQL changes, a code change also discards the instance, so Execute cannot
				// run the old code after this.
				mAssembly = null;
				mCompiledClass = null;
				FireDataChanged();
			}
		}

		internal void SetSQLDataChanged()
		{
			mAssembly = null;
			FireDataChanged();
		}

		/// <summary>
		/// Called once per child element. It writes the fields directly, so loading neither clears
		/// the cache nor fires FireDataChanged.
		/// </summary>
		public override void ReadValueFromXml(XmlReader reader, bool keepIDs)
		{
			if (reader.Name == "SQLSelectData")
			{
				mSQLSelectData.ReadFromString((string)SQLTree.Utilities.Xml.ReadValue(
											reader,
											typeof(string),
											SQLTree.Utilities.XmlFormat.Normal));
			}
			else if (reader.Name == "Code")
			{
				msCode = (string)SQLTree.Utilities.Xml.ReadValue(
											reader,
											typeof(string),
											SQLTree.Utilities.XmlFormat.Normal);
			}
			else
			{
				base.ReadValueFromXml(reader, keepIDs);
			}
		}

		public override void SaveToXml(XmlWriter writer)
		{
			base.SaveToXml(writer);

			writer.WriteStartElement("SQLSelectData");
			writer.WriteString(mSQLSelectData.WriteToString());
			writer.WriteEndElement();

			writer.WriteStartElement("Code");
			writer.WriteString(msCode);
			writer.WriteEndElement();
		}

		#region implemented abstract members of ActionBase

		public override void Compile(ExecutionEngine engine)
		{
			// Variables are optional, and null is passed through when no variable action has run.
			VariableInstanceCollection vic = null;
			if (engine.Data.ContainsKey("Variables"))
			{
				vic = (VariableInstanceCollection)engine.Data["Variables"];
			}

			if (mAssembly == null)
			{
				mAssembly = DoCompile(ResoucreManager.GetTemplate("ChangeValueCodeActionExecution.cs"), msCode, vic, this.mSQLSelectData, ((ChangeValueCodeActionType)mActionType).DebugInfo.Value);
			}

			// If DoCompile gives null, the previous mCompiledClass is kept.
			if (mAssembly != null)
			{
				mCompiledClass = GetClassFromAssembly(mAssembly);
			}
		}

		public override void Execute(ExecutionEngine engine)
		{
			// The setup action is expected to have stored the IDataAccessor under this key.
			if (!engine.Data.ContainsKey("DataAccessor"))
			{
				throw new Exception("Data Source has not been set.\nPlease make sure you have added a setup action");
			}

			VariableInstanceCollection vic = null;
			if (engine.Data.ContainsKey("Variables"))
			{
				vic = (VariableInstanceCollection)engine.Data["Variables"];
			}

			IDataAccessor da = (IDataAccessor)engine.Data["DataAccessor"];

			string primKey = VariableAction.InjectVariableValues(vic, mSQLSelectData.PrimaryKey);
			string dataCol = VariableAction.InjectVariableValues(vic, mSQLSelectData.DataColumn);
			string targ = VariableAction.InjectVariableValues(vic, mSQLSelectData.Target);
			string modif = VariableAction.InjectVariableValues(vic, mSQLSelectData.Modifier);
			string clause = VariableAction.InjectVariableValues(vic, mSQLSelectData.Clause);
			string[] allCols = InjectVariableValues(vic, mSQLSelectData.GetAllColumns());

			// With the defaults this gives "SELECT TOP 100 TargetTableId FROM TargetTable WHERE
			// NOT Column1 IS NULL". An empty clause omits the WHERE.
			string sql = "SELECT " + ((modif != null) ? modif + " " : "") + primKey;
			sql += " FROM " + targ;
			if (clause != "")
			{
				sql += " WHERE " + clause;
			}

			if (mbEncaseInTransaction)
			{
				da.BeginTransaction();
			}
			try
			{
				// Variables stay attached only for this run; the finally block detaches them.
				mCompiledClass.SetVariables(vic);

				engine.PostMessage(this, ActionMessageType.Info, "Retrieving PrimaryKeys");

				//Check the message time
				DateTime lastMessageTime = DateTime.Now - TimeSpan.FromMilliseconds(100);

				object[][] rawData = da.GetDataRaw(sql);
				int count = rawData.Length;
				string countStr = count.ToString();

				for (int i = 0; i < count; i++)
				{
					//if some time has elapsed
					if ((DateTime.Now - lastMessageTime).TotalMilliseconds >= 100)
					{
						engine.PostMessage(this, ActionMessageType.Progress, "Processing Item " + (i + 1) + "/" + countStr, "ProgressCounter");
						lastMessageTime = DateTime.Now;
					}

					try
					{
						object key = rawData[i][0];

						string keyClause = " WHERE " + primKey + " = ";
						// Guid and string keys are quoted, with inner quotes doubled, so O'Brien
						// becomes 'O''Brien'. Other keys use ToString.
						if (key is Guid || key is string)
						{
							keyClause += "'" + key.ToString().Replace("'", "''") + "'";
						}
						else
						{
							keyClause += key.ToString();
						}

						// Fetches all columns, aliases included, for this key. Only the first
						// returned row is passed on.
						object[][] rows = da.GetDataRaw(targ, allCols, keyClause);
						if (rows != null && rows.Length > 0)
						{
							object newValue = mCompiledClass.ChangeValue(rows[0]);

							// Null means the row is left unchanged; DefaultCode always returns
							// null, so it writes nothing.
							if (newValue != null)
							{
								da.SetData(targ, new string[1] { dataCol }, new object[1] { newValue }, keyClause);
							}
						}
					}
					catch (Exception e)
					{
						bool bIgnore = false;
						bool bRetry = false;
						// QueryError sets the flags. Ignore skips the item. Retry decrements i so
						// the loop's increment reprocesses the same key. Neither flag rethrows,
						// which reaches the outer catch and its rollback.
						engine.QueryError(this, e, ref bRetry, ref bIgnore);
						if (bIgnore)
						{
							continue;
						}
						else
						{
							if (bRetry)
							{
								i--;
								continue;
							}
							else
							{
								throw e;
							}
						}

					}
				}

				if (mbEncaseInTransaction)
				{
					da.CommitTransaction();
				}
				// Reports the final count, since the throttled loop may have skipped the last
				// progress message.
				engine.PostMessage(this, ActionMessageType.Info, "Processing Item " + countStr + "/" + countStr, "ProgressCounter");
			}
			catch (Exception e1)
			{
				if (mbEncaseInTransaction)
				{
					// Rollback errors are swallowed so that the exception which caused the failure
					// is the one rethrown.
					try
					{
						da.RollbackTransaction();
					}
					catch
					{

					}
				}

				throw e1;
			}
			finally
			{
				mCompiledClass.SetVariables(null);
			}
		}

		private string[] InjectVariableValues(VariableInstanceCollection vic, string[] values)
		{
			string[] retVal = new string[values.Length];
			for (int i = 0; i < retVal.Length; i++)
			{
				retVal[i] = VariableAction.InjectVariableValues(vic, values[i]);
			}
			return retVal;
		}

		#endregion implemented abstract members of ActionBase

		/// <summary>
		/// Base for the generated class. mVariables is set only while Execute runs and is null
		/// otherwise.
		/// </summary>
		public abstract class ExecuteBase
		{
			protected VariableInstanceCollection mVariables;

			public abstract object ChangeValue(object[] data);

			internal void SetVariables(VariableInstanceCollection vic)
			{
				mVariables = vic;
			}
		}

		private ExecuteBase GetClassFromAssembly(Assembly assembly)
		{
			Type t = assembly.GetType("SQLTree.Main.Actions.CVCAction.ChangeValueCodeActionExecution");
			return (ExecuteBase)assembly.CreateInstance(t.FullName);
		}

		public static Assembly DoCompile(string template, string code, VariableInstanceCollection vic, SQLSelectData sqlSelectData, bool generateDebugInfo)
		{
			// Adds one ", data[index++]" per extra column in place of the template's params
			// marker. Two extras give ", data[index++], data[index++]".
			string extraColumns = "";
			int count = sqlSelectData.ExtraColumns.Length;
			for (int i = 0; i < count; i++)
			{
				extraColumns += ", data[index++]";
			}
			string source = template.Replace("/*%params%*/", extraColumns);
			source = source.Replace("\r\r", "\r");//remove doubled carriage returns

			Assembly retVal = PlainCodeAction.DoCompile(source, code, vic, generateDebugInfo);

			return retVal;
		}

		/// <summary>
		/// Its two parameters receive the primary key and the data column. Returning null leaves
		/// every row unchanged.
		/// </summary>
		public const string DefaultCode = "public object ChangeValue(object PrimaryKeyColumn, object Column1)\n"
+ "{\n"
+ "	return null;\n"
+ "}";
	}
}
