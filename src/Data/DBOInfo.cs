/*
 * Describes a database object by name and kind, table or view, with a nested record holding one
 * column's primary-key flag, name, .NET type and reference names.
 */
using System;

namespace SQLTree.Data
{
    public class DBOInfo
    {
        /// <summary>
        /// The members are distinct bits, so one value can hold both kinds; for example, Table |
        /// View is 3.
        /// </summary>
        [Flags]
        public enum DBOType
        {
            Table = 1,
            View = 2
        }

        public string Name;
        public DBOType Type;

        public DBOInfo(string name, DBOType type)
        {
            this.Name = name;
            this.Type = type;
        }

        public class ColumnInfo
        {
            public bool IsPrimaryKey;
            public string Name;
            public Type Type;
            public string[] Reference;

            public ColumnInfo(bool isPrimaryKey, string name, Type type, string[] reference)
            {
                this.IsPrimaryKey = isPrimaryKey;
                this.Name = name;
                this.Type = type;
                this.Reference = reference;
            }
        }
    }
}
