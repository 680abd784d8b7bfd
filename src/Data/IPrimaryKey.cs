/*
 * Abstracts primary keys so callers need not know their columns: a key builds a clause string,
 * writes its values into a row array or converts to a Guid, while a key definition creates keys
 * from row data and removes key columns and values from lists.
 */
using System;
using System.Collections;

namespace SQLTree.Data
{
	public interface IPrimaryKey
	{
		string MakeClause();
		string MakeClause(string columnName);
		void ToData(object[] data);
		Guid ToGuid();
	}

	public interface IPrimaryKeyDef
	{
		IPrimaryKey CreatePrimaryKey(object[] data);
		IPrimaryKey CreatePrimaryKey(Hashtable hs);
		IPrimaryKey CreatePrimaryKey(object data);
		string[] ExcludePKCols(string[] cols);
		object[] ExcludePKData(object[] data);
	}
}
