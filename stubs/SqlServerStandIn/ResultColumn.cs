// Part of the SQL Server stand-in: one column of a result, with the SQL Server type that
// SQLite's declared type or values map to, and how its values are written in a ROW token.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
	public class ResultColumn
	{
		public enum Kind { TinyInt, SmallInt, Int, BigInt, Float, Bit, NVarChar, NVarCharMax, VarBinary, VarBinaryMax, DateTime }

		public string Name;
		public Kind Type;
		public string BaseTable;
		public string BaseColumn;
		public bool IsKey;
		public bool IsHidden;
		public bool AllowNull = true;

		private static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);

		/// <summary>
		/// The declared type decides; a column without one (an expression) takes its type from
		/// its values.
		/// </summary>
		public static Kind MapType(string declaredType, List<object> values)
		{
			string decl = (declaredType ?? "").ToLowerInvariant();
			int paren = decl.IndexOf('(');
			if (paren != -1) decl = decl.Substring(0, paren);
			decl = decl.Trim();
			switch (decl)
			{
				case "tinyint": return Kind.TinyInt;
				case "smallint": return Kind.SmallInt;
				case "int": case "integer": return Kind.Int;
				case "bigint": return Kind.BigInt;
				case "bit": case "bool": case "boolean": return Kind.Bit;
				// Decimal, numeric and money values go out as 8-byte floats here, while SQL Server
				// sends them as decimal and money types with their exact digits.
				case "float": case "double": case "double precision": case "real": case "decimal": case "numeric": case "money": return Kind.Float;
				case "datetime": case "datetime2": case "smalldatetime": case "date": return Kind.DateTime;
				case "varbinary": case "binary": case "blob": case "image":
					return Longest(values) > 8000 ? Kind.VarBinaryMax : Kind.VarBinary;
				// All text goes out as nvarchar here, while SQL Server sends char and varchar as
				// non-Unicode types, text and ntext as large-text types of their own, and
				// uniqueidentifier as a GUID.
				case "char": case "nchar": case "varchar": case "nvarchar": case "text": case "ntext": case "uniqueidentifier": case "clob":
					return Longest(values) > 4000 ? Kind.NVarCharMax : Kind.NVarChar;
			}
			// An expression column with no rows, or with only NULLs and integers, comes out Int,
			// or BigInt once a value leaves the int range; SQL Server types an expression by the
			// expression itself, not by the values it returned.
			Kind kind = Kind.Int;
			foreach (object value in values)
			{
				if (value is long && ((long)value > int.MaxValue || (long)value < int.MinValue)) kind = Kind.BigInt;
				else if (value is long || value is int || value is short || value is byte || value is bool) continue;
				else if (value is double || value is float || value is decimal) return Kind.Float;
				else if (value is byte[]) return Longest(values) > 8000 ? Kind.VarBinaryMax : Kind.VarBinary;
				else if (value is DateTime) return Kind.DateTime;
				else if (value != null && !(value is DBNull)) return Longest(values) > 4000 ? Kind.NVarCharMax : Kind.NVarChar;
			}
			return kind;
		}

		private static int Longest(List<object> values)
		{
			int max = 0;
			foreach (object value in values)
			{
				if (value is byte[]) max = Math.Max(max, ((byte[])value).Length);
				else if (value is string) max = Math.Max(max, ((string)value).Length);
			}
			return max;
		}

		public void WriteMetaData(TokenWriter tokens)
		{
			BinaryWriter w = tokens.Writer;
			w.Write(0);
			// nullable, read/write, hidden, part of the key
			w.Write((ushort)((AllowNull ? 0x0001 : 0) | 0x0004 | (IsHidden ? 0x2000 : 0) | (IsKey ? 0x4000 : 0)));
			// A column that cannot hold NULL uses the fixed-length type, whose values carry no
			// length byte.
			bool fixedLength = !AllowNull && Type <= Kind.DateTime;
			switch (Type)
			{
				case Kind.TinyInt: WriteType(w, fixedLength, 0x30, 0x26, 1); break;
				case Kind.SmallInt: WriteType(w, fixedLength, 0x34, 0x26, 2); break;
				case Kind.Int: WriteType(w, fixedLength, 0x38, 0x26, 4); break;
				case Kind.BigInt: WriteType(w, fixedLength, 0x7F, 0x26, 8); break;
				case Kind.Float: WriteType(w, fixedLength, 0x3E, 0x6D, 8); break;
				case Kind.Bit: WriteType(w, fixedLength, 0x32, 0x68, 1); break;
				case Kind.DateTime: WriteType(w, fixedLength, 0x3D, 0x6F, 8); break;
				case Kind.NVarChar: w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(TokenWriter.Collation); break;
				case Kind.NVarCharMax: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(TokenWriter.Collation); break;
				case Kind.VarBinary: w.Write((byte)0xA5); w.Write((ushort)8000); break;
				case Kind.VarBinaryMax: w.Write((byte)0xA5); w.Write((ushort)0xFFFF); break;
			}
			tokens.BVarChar(Name);
		}

		private static void WriteType(BinaryWriter w, bool fixedLength, byte fixedType, byte nullableType, byte length)
		{
			w.Write(fixedLength ? fixedType : nullableType);
			if (!fixedLength) w.Write(length);
		}

		public void WriteValue(BinaryWriter w, object value)
		{
			bool isNull = value == null || value is DBNull;
			switch (Type)
			{
				case Kind.TinyInt: WriteFixed(w, isNull, 1, isNull ? null : new byte[] { Convert.ToByte(value) }); break;
				case Kind.SmallInt: WriteFixed(w, isNull, 2, isNull ? null : BitConverter.GetBytes(Convert.ToInt16(value))); break;
				case Kind.Int: WriteFixed(w, isNull, 4, isNull ? null : BitConverter.GetBytes(Convert.ToInt32(value))); break;
				case Kind.BigInt: WriteFixed(w, isNull, 8, isNull ? null : BitConverter.GetBytes(Convert.ToInt64(value))); break;
				case Kind.Float: WriteFixed(w, isNull, 8, isNull ? null : BitConverter.GetBytes(Convert.ToDouble(value, CultureInfo.InvariantCulture))); break;
				case Kind.Bit: WriteFixed(w, isNull, 1, isNull ? null : new byte[] { (byte)(Convert.ToBoolean(value) ? 1 : 0) }); break;
				case Kind.DateTime: WriteFixed(w, isNull, 8, isNull ? null : DateTimeBytes(value)); break;
				case Kind.NVarChar: WriteShort(w, isNull ? null : Encoding.Unicode.GetBytes(AsString(value))); break;
				case Kind.NVarCharMax: WritePlp(w, isNull ? null : Encoding.Unicode.GetBytes(AsString(value))); break;
				case Kind.VarBinary: WriteShort(w, isNull ? null : AsBytes(value)); break;
				case Kind.VarBinaryMax: WritePlp(w, isNull ? null : AsBytes(value)); break;
			}
		}

		private static string AsString(object value)
		{
			if (value is byte[]) return Encoding.UTF8.GetString((byte[])value);
			if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private static byte[] AsBytes(object value)
		{
			return value is byte[] ? (byte[])value : Encoding.UTF8.GetBytes(AsString(value));
		}

		private static byte[] DateTimeBytes(object value)
		{
			DateTime time = value is DateTime ? (DateTime)value : DateTime.Parse(AsString(value), CultureInfo.InvariantCulture);
			TimeSpan span = time - SqlEpoch;
			int days = (int)Math.Floor(span.TotalDays);
			uint ticks = (uint)Math.Round((span - TimeSpan.FromDays(days)).TotalMilliseconds * 0.3);
			byte[] data = new byte[8];
			BitConverter.GetBytes(days).CopyTo(data, 0);
			BitConverter.GetBytes(ticks).CopyTo(data, 4);
			return data;
		}

		private void WriteFixed(BinaryWriter w, bool isNull, byte length, byte[] data)
		{
			if (!AllowNull && !isNull)
			{
				w.Write(data);
				return;
			}
			if (isNull)
			{
				w.Write((byte)0);
				return;
			}
			w.Write(length);
			w.Write(data);
		}

		private static void WriteShort(BinaryWriter w, byte[] data)
		{
			if (data == null)
			{
				w.Write((ushort)0xFFFF);
				return;
			}
			w.Write((ushort)data.Length);
			w.Write(data);
		}

		private static void WritePlp(BinaryWriter w, byte[] data)
		{
			if (data == null)
			{
				w.Write(ulong.MaxValue);
				return;
			}
			w.Write((ulong)data.Length);
			if (data.Length > 0)
			{
				w.Write((uint)data.Length);
				w.Write(data);
			}
			w.Write(0u);
		}
	}
}
