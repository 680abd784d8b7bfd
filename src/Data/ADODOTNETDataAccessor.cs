/*
 * Provides database access over one ADO.NET connection and leaves provider details to subclasses
 * through Open, GetDbDataAdapter and GetDbParameterValue. The constructor opens the connection
 * from a profile's keys and values, and later calls reuse it; most of them first reopen it when it
 * is Broken or Closed. Reads fill a DataTable and copy it into jagged object arrays, while writes
 * build UPDATE or INSERT text with @ParN parameters. Transactions are plain SQL statements sent on
 * the same connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.Common;
using System.Windows.Forms;
using System.Diagnostics;

namespace SQLTree.Data
{
	public abstract partial class ADODOTNETDataAccessor : IDataAccessor, IDisposable
	{
		protected class ConnectionData
		{
			public IDbConnection Connection;
		}

		protected ConnectionData mConnection;

		/// <summary>
		/// Open runs while the base constructor runs, before any subclass constructor body, so
		/// overrides can rely only on their arguments.
		/// </summary>
		public ADODOTNETDataAccessor(Profile profile)
		{
			mConnection = Open(profile.Keys, profile.Values);
		}
		protected abstract ConnectionData Open(string[] keys, string[] values);
		

		/// <summary>
		/// Command timeout in seconds. Execute copies it onto its command; SetData, AddData and the
		/// data adapters do not set it.
		/// </summary>
		private int miTimeout = 30;
		public int Timeout { get { return miTimeout; } set { miTimeout = value; } }


		public virtual int Execute(string sql)
		{
			int ret = -1;
			
			// A Broken connection has to be closed before it can be opened again, so together the
			// two checks leave it Open whether it was Broken, Closed or already Open.
			if (mConnection.Connection.State == ConnectionState.Broken) mConnection.Connection.Close();
			if (mConnection.Connection.State == ConnectionState.Closed) mConnection.Connection.Open();

			IDbCommand cmd = mConnection.Connection.CreateCommand();
			cmd.CommandText = sql;
			cmd.CommandTimeout = miTimeout;
			try
			{
				ret = cmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				// The SQL text is kept in the message so a failure shows the statement.
				throw new DataAccessException("Execute failed on SQL\n\n" + sql, e);
			}
			finally
			{
				cmd.Dispose();
			}

			return ret;
		}

		protected abstract DbDataAdapter GetDbDataAdapter(string sql, IDbConnection connection);
		/// <summary>
		/// Runs a query and copies every cell into object[row][column], so callers need no
		/// DataTable. NULL cells come back as DBNull.Value, and a query with no rows gives an empty
		/// outer array.
		/// </summary>
		public virtual object[][] GetDataRaw(string sql)
		{
			if (mConnection.Connection.State == ConnectionState.Broken) mConnection.Connection.Close();
			if (mConnection.Connection.State == ConnectionState.Closed) mConnection.Connection.Open();
			
			DbDataAdapter adapter = GetDbDataAdapter(sql, mConnection.Connection);
			DataTable dt = new DataTable();
			try
			{
				adapter.Fill(dt);
			}
			catch (Exception e)
			{
				throw new DataAccessException("GetData failed on SQL\n\n" + sql, e);
			}
			finally
			{
				adapter.Dispose();
			}

			int rows = dt.Rows.Count;
			int cols = dt.Columns.Count;
			object[][] ret = new object[rows][];
			for (int row = 0; row < rows; row++)
			{
				object[] rowret = new object[cols];
				for (int col = 0; col < cols; col++)
				{
					rowret[col] = dt.Rows[row][col];
				}
				ret[row] = rowret;
			}
			return ret;
		}

		/// <summary>
		/// Builds "SELECT A, B FROM T" and appends the clause, e.g. columns {"A","B"}, table "T"
		/// and clause "WHERE X=1" give "SELECT A, B FROM T WHERE X=1". A null clause also passes
		/// the test and only adds a trailing space.
		/// </summary>
		public virtual object[][] GetDataRaw(string table, string[] columns, string clause)
		{
			string sql = String.Format("SELECT {0} FROM {1}", String.Join(", ", columns), table);
			if (clause != "") sql = sql + " " + clause;

			return GetDataRaw(sql);
		}
		public virtual object[][] GetData(string table, string[] columns, Type[] types, string clause)
		{
			return GetDataRaw(table, columns, clause);
		}
		public virtual object[][] GetData(string table, string[] columns, Type[] types)
		{
			return GetDataRaw(table, columns, null);
		}
		/// <summary>
		/// Selects the rows whose column named parentTable + "ID" equals parentID. A string is
		/// quoted with inner quotes doubled, so table "Folder" and "O'Neil" give WHERE FolderID =
		/// 'O''Neil'; other values are written with ToString, so parentID must not be null.
		/// </summary>
		public virtual object[][] GetData(string table, string[] columns, Type[] types, string parentTable, object parentID)
		{
			string where = null;
			string parid = parentTable + "ID";
			
			if (parentID is string)
			{
				where = "WHERE " + parid + " = '" + ((string)parentID).Replace("'", "''") + "'";
			}
			else
			{
				where = "WHERE " + parid + " = " + parentID.ToString();
			}

			return GetDataRaw(table, columns, where);
		}

		public virtual void SetData(string table, string[] columns, object[] data, string clause)
		{
			if (mConnection.Connection.State == ConnectionState.Broken) mConnection.Connection.Close();
			if (mConnection.Connection.State == ConnectionState.Closed) mConnection.Connection.Open();

			IDbCommand cmd = CreateCommand(mConnection.Connection);

			System.Text.StringBuilder sb = new System.Text.StringBuilder("UPDATE " + table + " SET ");
			for (int i = 0; i < columns.Length; i++)
			{
				if (i != 0) sb.Append(", ");

				// append "table."
				sb.Append(table);
				sb.Append(".");
				
				sb.Append(columns[i]);
				sb.Append(" = ");
				object val = data[i];
				
				if (val is DBNull)
				{
					sb.Append("NULL");
				}
				else
				{
					string parameter = "@Par" + i.ToString();
					cmd.Parameters.Add(GetDbParameterValue(parameter, val));
					sb.Append(parameter);
				}
			}

			sb.Append(" " + clause);
			cmd.CommandText = sb.ToString();
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				throw new DataAccessException("SetData failed on SQL\n\n" + sb.ToString(), e);
			}
			finally
			{
				cmd.Dispose();
			}
		}
		protected abstract object GetDbParameterValue(string name, object value);


		/// <summary>
		/// The key supplies the WHERE text, and the call goes through the virtual SetData so
		/// subclass overrides still apply.
		/// </summary>
		public virtual void SetData(IPrimaryKey pk, string table, string[] columns, object[] data)
		{
			SetData(table, columns, data, pk.MakeClause());
		}
		protected virtual IDbCommand CreateCommand(IDbConnection connection)
		{
			return connection.CreateCommand();
		}
		/// <summary>
		/// Builds an INSERT with bracketed column names and one value per data entry. columns needs
		/// at least one entry, because ") VALUES (" is written only after the last column.
		/// </summary>
		public virtual void AddData(string table, string[] columns, object[] data)
		{
			if (mConnection.Connection.State == ConnectionState.Broken) mConnection.Connection.Close();
			if (mConnection.Connection.State == ConnectionState.Closed) mConnection.Connection.Open();

			IDbCommand cmd = CreateCommand(mConnection.Connection);

			System.Text.StringBuilder sb = new System.Text.StringBuilder("INSERT INTO ");
			sb.Append(table);
			sb.Append(" (");

			int len = columns.Length - 1;
			for (int i = 0; i <= len; i++)
			{
				sb.Append("[");
				sb.Append(columns[i]);
				sb.Append((i < len) ? "], " : "]) VALUES (");
			}

			for (int i = 0; i < data.Length; i++)
			{
				if (i != 0) sb.Append(", ");
				object val = data[i];

				if (val is DBNull)
				{
					sb.Append("NULL");
				}
				else
				{
					string parameter = "@Par" + i.ToString();
					cmd.Parameters.Add(GetDbParameterValue(parameter, val));
					sb.Append(parameter);
				}
			}
			sb.Append(")");
			
			cmd.CommandText = sb.ToString();
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				throw new DataAccessException("AddData failed on SQL\n\n" + sb.ToString(), e);
			}
			finally
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Deletes through Execute and throws when no row was affected, so deleting a row that is
		/// already gone counts as a failure.
		/// </summary>
		public virtual void RemoveData(IPrimaryKey pk, string table)
		{
			int count = Execute("DELETE FROM " + table + pk.MakeClause());
			if (count == 0)
			{
				throw new DataAccessException("Delete failed");
			}
		}

		public abstract DBOInfo[] GetDBOInfos();

		public virtual DBOInfo.ColumnInfo[] GetDBOColumnInfos(DBOInfo dboi)
		{
			string sql = "SELECT * FROM " + dboi.Name;
			return GetDBOColumnInfos(ref sql);
		}
		/// <summary>
		/// Reads only the schema of the query result, marks each column found in the table's
		/// primary key and leaves its reference null. When the schema reports a table name, sql is
		/// replaced with it, so the caller gets that name back through the ref argument.
		/// </summary>
		public virtual DBOInfo.ColumnInfo[] GetDBOColumnInfos(ref string sql)
		{
			DbDataAdapter adapter = GetDbDataAdapter(sql, mConnection.Connection);
			DataTable dt = new DataTable();
			adapter.FillSchema(dt, SchemaType.Source);
			((IDbDataAdapter)adapter).SelectCommand.Dispose();
			adapter.Dispose();

			DBOInfo.ColumnInfo[] cols = new DBOInfo.ColumnInfo[dt.Columns.Count];
			for (int i = 0; i < dt.Columns.Count; i++)
				cols[i] = new DBOInfo.ColumnInfo(Array.IndexOf(dt.PrimaryKey, dt.Columns[i]) != -1, dt.Columns[i].ColumnName, dt.Columns[i].DataType, null);

			if (dt.TableName != null && dt.TableName.Length != 0)
				sql = dt.TableName;

			return cols;
		}

		public virtual void Compact()
		{
		}

		public virtual void BeginTransaction()
		{
			Execute("BEGIN TRANSACTION");
		}
		public virtual void CommitTransaction()
		{
			Execute("COMMIT TRANSACTION");
		}
		public virtual void RollbackTransaction()
		{
			Execute("ROLLBACK TRANSACTION");
		}

		/// <summary>
		/// Maps a CLR type to a column type name, with null for any type not listed. Unsigned types
		/// get the signed type of the same width, DateTime is stored as float, Guid as a
		/// 36-character string, and an enum uses its underlying type, e.g. an enum over byte gives
		/// tinyint.
		/// </summary>
		protected virtual string MakeDBTypeString(Type type)
		{
			if (type == typeof(Guid))
			{
				// must make the string type
				return "varchar(36)";
			}
			else if (type == typeof(DateTime))
			{
				return "float";
			}
			else if (type == typeof(string))
			{
				return "nvarchar(255)";
			}
			else if (type == typeof(byte))
			{
				return "tinyint";
			}
			else if (type == typeof(short))
			{
				return "smallint";
			}
			else if (type == typeof(int))
			{
				return "int";
			}
			else if (type == typeof(long))
			{
				return "bigint";
			}
			else if (type == typeof(ushort))
			{
				return "smallint";
			}
			else if (type == typeof(uint))
			{
				return "int";
			}
			else if (type == typeof(ulong))
			{
				return "bigint";
			}
			else if (type == typeof(float))
			{
				return "float";
			}
			else if (type == typeof(double))
			{
				return "double";
			}
			else if (type.IsEnum)
			{
				return MakeDBTypeString(Enum.GetUnderlyingType(type));
			}

			return null;
		}

		//**************************************************************************
		public void Dispose()
		{
			// Clearing the fields makes a second Dispose do nothing; any other call after Dispose
			// fails on the cleared connection.
			if (mConnection != null)
			{
				mConnection.Connection.Close();
				mConnection.Connection.Dispose();
				mConnection.Connection = null;
				mConnection = null;
				Trace.WriteLine("Database closed", GetType().Name);
			}
		}
	}
}
