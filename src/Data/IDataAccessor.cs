/*
 * Defines how the program reaches a database: running SQL text, reading rows by table, column
 * list, clause or parent row, writing, inserting and deleting by clause or primary key, listing
 * objects and their columns, creating tables, compacting, and explicit transactions.
 * Implementations are IDisposable, so callers should dispose an accessor when finished with it.
 */
using System;

namespace SQLTree.Data
{
	public interface IDataAccessor : IDisposable
	{
		int Timeout { get; set; }

		int Execute(string sql);

		object[][] GetDataRaw(string sql);
		object[][] GetDataRaw(string table, string[] columns, string clause);
		object[][] GetData(string table, string[] columns, Type[] types, string clause);
		object[][] GetData(string table, string[] columns, Type[] types);
		object[][] GetData(string table, string[] columns, Type[] types, string parentTable, object parentID);

		void SetData(string table, string[] columns, object[] data, string clause);
		void SetData(IPrimaryKey pk, string table, string[] columns, object[] data);

		void AddData(string table, string[] columns, object[] data);

		void RemoveData(IPrimaryKey pk, string table);

		DBOInfo[] GetDBOInfos();
		DBOInfo.ColumnInfo[] GetDBOColumnInfos(DBOInfo dboi);
		/// <summary>
		/// The SQL is passed by reference, so an implementation may replace the caller's string
		/// during the call.
		/// </summary>
		DBOInfo.ColumnInfo[] GetDBOColumnInfos(ref string sql);

		void CreateTable(string tableName, DBOInfo.ColumnInfo[] columns);

		void Compact();

		// transactions
		void BeginTransaction();
		void CommitTransaction();
		void RollbackTransaction();
	}
}
