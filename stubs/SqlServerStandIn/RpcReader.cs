// Part of the SQL Server stand-in: reads an RPC request (MS-TDS 2.2.6.6): the procedure and
// its parameters, with the values of the types that SqlParameter sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
	public class RpcReader
	{
		private BinaryReader mReader;
		private long mlEnd;

		public RpcReader(byte[] message, int start)
		{
			MemoryStream stream = new MemoryStream(message);
			stream.Position = start;
			mReader = new BinaryReader(stream);
			mlEnd = message.Length;
		}

		public bool AtEnd
		{
			get { return mReader.BaseStream.Position >= mlEnd; }
		}

		public string ReadProcedure()
		{
			ushort length = mReader.ReadUInt16();
			// Of the procedure ids that SQL Server knows, only 10 gets the name sp_executesql
			// here; any other, such as sp_prepexec, comes out as "procedure" and the session
			// refuses it.
			string name = length == 0xFFFF ? (mReader.ReadUInt16() == 10 ? "sp_executesql" : "procedure") : ReadChars(length);
			mReader.ReadUInt16();
			return name;
		}

		public KeyValuePair<string, object> ReadParameter()
		{
			string name = ReadChars(mReader.ReadByte());
			mReader.ReadByte();
			byte type = mReader.ReadByte();
			object value;
			switch (type)
			{
				case 0x26: // INTN
					mReader.ReadByte();
					value = ReadInteger(mReader.ReadByte());
					break;
				case 0x68: // BITN
					mReader.ReadByte();
					value = mReader.ReadByte() == 0 ? null : (object)(mReader.ReadByte() != 0 ? 1L : 0L);
					break;
				case 0x6D: // FLTN
					mReader.ReadByte();
					byte floatLength = mReader.ReadByte();
					value = floatLength == 0 ? null : floatLength == 4 ? (object)(double)mReader.ReadSingle() : mReader.ReadDouble();
					break;
				// The value becomes a double, so digits beyond its precision and bytes past the
				// twelfth are lost, while SQL Server keeps the exact decimal.
				case 0x6C: // NUMERICN
					mReader.ReadByte();
					mReader.ReadByte();
					byte scale = mReader.ReadByte();
					value = ReadDecimal(mReader.ReadByte(), scale);
					break;
				case 0x24: // GUIDN
					mReader.ReadByte();
					value = mReader.ReadByte() == 0 ? null : new Guid(mReader.ReadBytes(16)).ToString();
					break;
				case 0x6F: // DATETIMN
					mReader.ReadByte();
					value = ReadDateTime(mReader.ReadByte());
					break;
				case 0xE7: // NVARCHAR
					ushort maxChars = mReader.ReadUInt16();
					mReader.ReadBytes(5);
					byte[] text = ReadVariable(maxChars);
					value = text == null ? null : Encoding.Unicode.GetString(text);
					break;
				case 0xA5: // VARBINARY
					value = ReadVariable(mReader.ReadUInt16());
					break;
				// Parameter types that SQL Server accepts, among them varchar, date and datetime2,
				// are not read here.
				default:
					throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not served");
			}
			return new KeyValuePair<string, object>(name, value ?? DBNull.Value);
		}

		private string ReadChars(int count)
		{
			return Encoding.Unicode.GetString(mReader.ReadBytes(count * 2));
		}

		private object ReadInteger(byte length)
		{
			switch (length)
			{
				case 1: return (long)mReader.ReadByte();
				case 2: return (long)mReader.ReadInt16();
				case 4: return (long)mReader.ReadInt32();
				case 8: return mReader.ReadInt64();
			}
			return null;
		}

		private object ReadDecimal(byte length, byte scale)
		{
			if (length == 0) return null;
			bool positive = mReader.ReadByte() == 1;
			byte[] digits = mReader.ReadBytes(length - 1);
			byte[] padded = new byte[16];
			Array.Copy(digits, padded, Math.Min(digits.Length, 12));
			return (double)new decimal(BitConverter.ToInt32(padded, 0), BitConverter.ToInt32(padded, 4), BitConverter.ToInt32(padded, 8), !positive, scale);
		}

		private object ReadDateTime(byte length)
		{
			DateTime epoch = new DateTime(1900, 1, 1);
			if (length == 4) return epoch.AddDays(mReader.ReadUInt16()).AddMinutes(mReader.ReadUInt16());
			if (length == 8) return epoch.AddDays(mReader.ReadInt32()).AddMilliseconds(mReader.ReadUInt32() / 0.3);
			return null;
		}

		/// <summary>
		/// A short value (2-byte length) or, for a MAX type, a PLP value in chunks.
		/// </summary>
		private byte[] ReadVariable(ushort maxLength)
		{
			if (maxLength != 0xFFFF)
			{
				ushort length = mReader.ReadUInt16();
				return length == 0xFFFF ? null : mReader.ReadBytes(length);
			}
			ulong total = mReader.ReadUInt64();
			if (total == ulong.MaxValue) return null;
			MemoryStream data = new MemoryStream();
			uint chunk;
			while ((chunk = mReader.ReadUInt32()) != 0)
			{
				data.Write(mReader.ReadBytes((int)chunk), 0, (int)chunk);
			}
			return data.ToArray();
		}
	}
}
