using System;

namespace SQLTree.Data
{
	/// <summary>
	/// Layout of a key held in one decimal column: its name and its position in a row.
	/// </summary>
	public class DecimalPrimaryKeyDef
	{
		private string msColumnName;
		private int miIndex;

		public DecimalPrimaryKeyDef(string columnName, int index)
		{
			msColumnName = columnName;
			miIndex = index;
		}

		public string MakeClause(decimal id)
		{
			return " WHERE " + msColumnName + " = " + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public void ToData(object[] data, decimal id)
		{
			data[miIndex] = id;
		}
	}
}
