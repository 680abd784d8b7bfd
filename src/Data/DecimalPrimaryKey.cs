/*
 * Wraps a decimal key value together with the definition it came from. The key can be compared,
 * hashed and printed, and the definition turns it into a WHERE clause or writes it into a row
 * array.
 */
using System;
using System.Data.SqlClient;
using SQLTree.Utilities;

namespace SQLTree.Data
{
    public class DecimalPrimaryKey : IPrimaryKey
    {
        private decimal mID;
        private DecimalPrimaryKeyDef mParent;

        public DecimalPrimaryKey(decimal id, DecimalPrimaryKeyDef parent)
        {
            mID = id;
            mParent = parent;
        }

        /// <summary>
        /// Only the numeric value is compared, so two keys from different definitions with equal
        /// values are equal. This matches the hash below.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is DecimalPrimaryKey) && mID == ((DecimalPrimaryKey)obj).mID;
        }

        public override int GetHashCode()
        {
            return mID.GetHashCode();
        }

        public override string ToString()
        {
            return mID.ToString();
        }

        public string MakeClause()
        {
            return mParent.MakeClause(mID);
        }

        public string MakeClause(string columnName)
        {
            return " WHERE " + columnName + " = " + mID.ToString();
        }

        public void ToData(object[] data)
        {
            mParent.ToData(data, mID);
        }

        public Guid ToGuid()
        {
            throw new NotImplementedException();
        }
    }
}
