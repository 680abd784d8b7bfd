using System;
using System.Collections.Generic;
using System.Text;

namespace SQLTree.Data
{
	public abstract partial class ADODOTNETDataAccessor
	{
		/// <summary>
		/// Builds one CREATE TABLE statement from the columns: each column gets its database type,
		/// primary-key columns form the table's PRIMARY KEY, and a two-part reference (table,
		/// column) becomes a REFERENCES clause on its column.
		/// </summary>
		public virtual void CreateTable(string tableName, DBOInfo.ColumnInfo[] columns)
		{
			StringBuilder sb = new StringBuilder("CREATE TABLE " + tableName + " (");
			List<string> keys = new List<string>();
			for (int i = 0; i < columns.Length; i++)
			{
				DBOInfo.ColumnInfo col = columns[i];
				string type = MakeDBTypeString(col.Type);
				if (i != 0) sb.Append(", ");
				sb.Append("[" + col.Name + "] " + type);
				if (col.IsPrimaryKey)
				{
					sb.Append(" NOT NULL");
					keys.Add("[" + col.Name + "]");
				}
				if (col.Reference != null && col.Reference.Length == 2)
				{
					sb.Append(" REFERENCES " + col.Reference[0] + " (" + col.Reference[1] + ")");
				}
			}
			if (keys.Count > 0)
			{
				sb.Append(", PRIMARY KEY (" + String.Join(", ", keys.ToArray()) + ")");
			}
			sb.Append(")");

			Execute(sb.ToString());
		}
	}
}
