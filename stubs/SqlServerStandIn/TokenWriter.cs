// Part of the SQL Server stand-in: builds the TDS tokens of a server response (MS-TDS 2.2.7).
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
	public class TokenWriter
	{
		// Latin1_General, case-insensitive, accent-sensitive (LCID 0x0409, sort id 52).
		public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

		private MemoryStream mStream = new MemoryStream();
		private BinaryWriter mWriter;

		public TokenWriter()
		{
			mWriter = new BinaryWriter(mStream, Encoding.Unicode);
		}

		public BinaryWriter Writer { get { return mWriter; } }

		public byte[] ToArray()
		{
			mWriter.Flush();
			return mStream.ToArray();
		}

		public void BVarChar(string text)
		{
			mWriter.Write((byte)text.Length);
			mWriter.Write(Encoding.Unicode.GetBytes(text));
		}

		public void UsVarChar(string text)
		{
			mWriter.Write((ushort)text.Length);
			mWriter.Write(Encoding.Unicode.GetBytes(text));
		}

		public void EnvChange(byte type, string newValue, string oldValue)
		{
			TokenWriter body = new TokenWriter();
			body.mWriter.Write(type);
			body.BVarChar(newValue);
			body.BVarChar(oldValue);
			WithLength(0xE3, body);
		}

		public void EnvChangeCollation()
		{
			TokenWriter body = new TokenWriter();
			body.mWriter.Write((byte)7);
			body.mWriter.Write((byte)Collation.Length);
			body.mWriter.Write(Collation);
			body.mWriter.Write((byte)0);
			WithLength(0xE3, body);
		}

		/// <summary>
		/// The version bytes and the program name are fixed here, where SQL Server sends its own.
		/// </summary>
		public void LoginAck()
		{
			TokenWriter body = new TokenWriter();
			body.mWriter.Write((byte)1);
			body.mWriter.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
			body.BVarChar("SqlServerStandIn");
			body.mWriter.Write(new byte[] { 11, 0, 0, 0 });
			WithLength(0xAD, body);
		}

		public void Error(int number, string message)
		{
			TokenWriter body = new TokenWriter();
			body.mWriter.Write(number);
			body.mWriter.Write((byte)1);
			body.mWriter.Write((byte)16);
			body.UsVarChar(message);
			body.BVarChar("SqlServerStandIn");
			body.BVarChar("");
			body.mWriter.Write(1);
			WithLength(0xAA, body);
		}

		/// <summary>
		/// DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF); a count of -1 is not valid.
		/// </summary>
		public void Done(byte token, ushort status, ushort command, long count)
		{
			if (count >= 0) status |= 0x10;
			mWriter.Write(token);
			mWriter.Write(status);
			mWriter.Write(command);
			mWriter.Write(count < 0 ? 0L : count);
		}

		public void ReturnStatus(int value)
		{
			mWriter.Write((byte)0x79);
			mWriter.Write(value);
		}

		/// <summary>
		/// A token whose body is preceded by its two-byte length.
		/// </summary>
		public void WithLength(byte token, TokenWriter body)
		{
			byte[] data = body.ToArray();
			mWriter.Write(token);
			mWriter.Write((ushort)data.Length);
			mWriter.Write(data);
		}
	}
}
