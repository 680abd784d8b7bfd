/*
 * Adapts the generic accessor to SQL Server by wrapping table names in square brackets before they
 * reach the base SQL builders. Unsigned integers are stored as signed values of the same width:
 * writes reinterpret the bits of ushort, uint and ulong as short, int and long, and GetData
 * reverses this using the caller's types array. The connection string is assembled from the
 * profile's key and value pairs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Text;
using System.Collections.Generic;
using System.Drawing;

namespace SQLTree.Data
{
	public class SQLServerDataAccessor : ADODOTNETDataAccessor
	{
		public SQLServerDataAccessor(Profile profile)
			: base(profile)
		{
		}

		protected override DbDataAdapter GetDbDataAdapter(string sql, IDbConnection connection)
		{
			return new SqlDataAdapter(sql, (SqlConnection)connection);
		}

		/// <summary>
		/// PreProcessData rewrites the caller's data array in place before the insert.
		/// </summary>
		public override void AddData(string table, string[] columns, object[] data)
		{
			PreProcessData(data);
			base.AddData("[" + table + "]", columns, data);
		}

		public override void SetData(string table, string[] columns, object[] data, string clause)
		{
			PreProcessData(data);
			base.SetData("[" + table + "]", columns, data, clause);
		}

		/// <summary>
		/// No brackets are added here, because base.GetData calls the virtual GetDataRaw, whose
		/// override adds them.
		/// </summary>
		public override object[][] GetData(string table, string[] columns, Type[] types)
		{
			object[][] ret = base.GetData(table, columns, types);
			PostProcessData(ret, types);
			return ret;
		}
		public override object[][] GetData(string table, string[] columns, Type[] types, string parentTable, object parentID)
		{
			object[][] ret = base.GetData(table, columns, types, parentTable, parentID);
			PostProcessData(ret, types);
			return ret;
		}

		public override void RemoveData(IPrimaryKey pk, string table)
		{
			base.RemoveData(pk, "[" + table + "]");
		}

		/// <summary>
		/// Builds a new column list, so the caller's infos stay unchanged. Only two-element
		/// references get their table name bracketed; any other reference becomes null.
		/// </summary>
		public override void CreateTable(string tableName, DBOInfo.ColumnInfo[] columns)
		{
			// make a copy that brackets
			DBOInfo.ColumnInfo[] newcols = new DBOInfo.ColumnInfo[columns.Length];
			for (int i = 0; i < newcols.Length; i++)
			{
				DBOInfo.ColumnInfo col = columns[i];
				string[] reference = col.Reference;
				string[] newref = null;
				if (reference != null && reference.Length == 2)
				{
					newref = new string[reference.Length];
					newref[0] = "[" + reference[0] + "]";
					newref[1] = reference[1];
				}
				newcols[i] = new DBOInfo.ColumnInfo(col.IsPrimaryKey, col.Name, col.Type, newref);
			}

			base.CreateTable("[" + tableName + "]", newcols);
		}

		public override object[][] GetDataRaw(string table, string[] columns, string clause)
		{
			return base.GetDataRaw("[" + table + "]", columns, clause);
		}

		public override DBOInfo.ColumnInfo[] GetDBOColumnInfos(DBOInfo dboi)
		{
			string sql = "SELECT * FROM [" + dboi.Name + "]";
			return GetDBOColumnInfos(ref sql);
		}

		private void PreProcessData(object[] data)
		{
			for (int i = 0; i < data.Length; i++)
			{
				object val = data[i];
				if (val is ushort)
				{
					// Keeps the bits, not the value: ushort 65535 becomes short -1, and uint
					// 3000000000 becomes int -1294967296.
					val = BitConverter.ToInt16(BitConverter.GetBytes((ushort)val), 0);
				}
				else if (val is uint)
				{
					val = BitConverter.ToInt32(BitConverter.GetBytes((uint)val), 0);
				}
				else if (val is ulong)
				{
					val = BitConverter.ToInt64(BitConverter.GetBytes((ulong)val), 0);
				}
				data[i] = val;
			}
		}

		private void PostProcessData(object[][] data, Type[] types)
		{
			for (int i = 0; i < data.Length; i++)
			{
				PostProcessData(data[i], types);
			}
		}

		/// <summary>
		/// Converts back each column whose type, or whose enum's underlying type, is unsigned, so
		/// short -1 returns as ushort 65535. types needs an entry per column, and a value in such a
		/// column has to be of the matching signed type for the cast.
		/// </summary>
		private void PostProcessData(object[] data, Type[] types)
		{
			for (int i = 0; i < data.Length; i++)
			{
				object val = data[i];
				Type type = types[i];
				if (type.IsEnum) type = Enum.GetUnderlyingType(type);

				if (type == typeof(System.UInt16))
				{
					val = BitConverter.ToUInt16(BitConverter.GetBytes((short)val), 0);
				}
				else if (type == typeof(System.UInt32))
				{
					val = BitConverter.ToUInt32(BitConverter.GetBytes((int)val), 0);
				}
				else if (type == typeof(System.UInt64))
				{
					val = BitConverter.ToUInt64(BitConverter.GetBytes((long)val), 0);
				}
				data[i] = val;
			}
		}

		protected override object GetDbParameterValue(string name, object value)
		{
			return new SqlParameter(name, value);
		}

		/// <summary>
		/// Joins each key with its value as "key=value;", e.g. {"Server","Database"} with {"s","d"}
		/// gives "Server=s;Database=d;"; values needs at least as many entries as keys. An opening
		/// failure is rethrown with a fixed prefix on its message and the original as the inner
		/// exception.
		/// </summary>
		protected override ConnectionData Open(string[] keys, string[] values)
		{
			ConnectionData ret = new ConnectionData();
			string constr = "";
			for (int i = 0; i < keys.Length; i++)
			{
				constr += keys[i] + "=" + values[i] + ";";
			}
			ret.Connection = new SqlConnection(constr);
			try
			{
				ret.Connection.Open();
			}
			catch (Exception e)
			{
				throw new Exception("Connection to target failed:\n\n" + e.Message, e);
			}
			return ret;
		}

		public override DBOInfo[] GetDBOInfos()
		{
			// The sp_tables rows give the owner in column 1, the name in 2 and the type in 3. Only
			// dbo objects whose type is TABLE or VIEW, ignoring case, are kept.
			object[][] rows = GetDataRaw("sp_tables @TABLE_TYPE = \"'TABLE', 'VIEW'\"");
			List<DBOInfo> ret = new List<DBOInfo>();
			for (int i = 0; i < rows.Length; i++)
			{
				object[] row = rows[i];
				if ((string)row[1] == "dbo")
				{
					if (((string)row[3]).ToUpper() == "TABLE")
						ret.Add(new DBOInfo((string)row[2], DBOInfo.DBOType.Table));
					else if (((string)row[3]).ToUpper() == "VIEW")
						ret.Add(new DBOInfo((string)row[2], DBOInfo.DBOType.View));
				}
			}
			return ret.ToArray();
		}

		public override void BeginTransaction()
		{
			base.BeginTransaction();
			Execute("SET TRANSACTION ISOLATION LEVEL READ COMMITTED");
		}

		/// <summary>
		/// Byte arrays, icons and bitmaps map to varbinary(MAX); every other type uses the base
		/// mapping.
		/// </summary>
		protected override string MakeDBTypeString(Type type)
		{
			if (type == typeof(byte[]) || type == typeof(Icon) || type == typeof(Bitmap))
			{
				return "varbinary(MAX)";
			}

			return base.MakeDBTypeString(type);
		}
	}
}
