// Part of the SQL Server stand-in: one client connection. It answers PRELOGIN (no
// encryption) and LOGIN7, then runs SQL batches and sp_executesql calls against the SQLite
// file of the database named at login.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
	public class TdsSession
	{
		private const byte DoneToken = 0xFD;
		private const byte DoneProcToken = 0xFE;
		private const byte DoneInProcToken = 0xFF;

		private TcpClient mClient;
		private Stream mStream;
		private string msDataFolder;
		private SqliteConnection mConnection;
		private int miPacketSize = 4096;
		private bool mbFormatOnly;
		private bool mbBrowseInfo;

		public TdsSession(TcpClient client, string dataFolder)
		{
			mClient = client;
			msDataFolder = dataFolder;
		}

		public void Run()
		{
			try
			{
				mStream = mClient.GetStream();
				byte type;
				byte[] message;
				bool reset;
				while ((message = ReadMessage(out type, out reset)) != null)
				{
					if (reset)
					{
						ResetConnection();
					}
					switch (type)
					{
						case 0x12: Send(0x04, PreLoginResponse()); break;
						case 0x10: if (!Login(message)) return; break;
						case 0x01: Send(0x04, Batch(Encoding.Unicode.GetString(message, HeadersLength(message), message.Length - HeadersLength(message)), null, false)); break;
						case 0x03: Send(0x04, Rpc(message)); break;
						case 0x06: TokenWriter attention = new TokenWriter(); attention.Done(DoneToken, 0x20, 0, -1); Send(0x04, attention.ToArray()); break;
						// Bulk load and transaction manager requests, which SQL Server serves, get
						// only this error here.
						default: TokenWriter error = new TokenWriter(); error.Error(40000, "Unsupported request type " + type); error.Done(DoneToken, 0x02, 0, -1); Send(0x04, error.ToArray()); break;
					}
				}
			}
			catch (IOException)
			{
			}
			finally
			{
				if (mConnection != null) mConnection.Dispose();
				mClient.Close();
			}
		}

		private byte[] ReadMessage(out byte type, out bool reset)
		{
			MemoryStream message = new MemoryStream();
			type = 0;
			reset = false;
			while (true)
			{
				byte[] header = ReadExactly(8);
				if (header == null) return null;
				type = header[0];
				reset |= (header[1] & 0x08) != 0;
				int length = (header[2] << 8) | header[3];
				byte[] body = ReadExactly(length - 8);
				if (body == null) return null;
				message.Write(body, 0, body.Length);
				if ((header[1] & 0x01) != 0) return message.ToArray();
			}
		}

		/// <summary>
		/// A pooled connection that SqlClient hands out again: as in SQL Server, its options are
		/// reset and an open transaction is rolled back.
		/// </summary>
		private void ResetConnection()
		{
			// Temporary tables of the SQLite connection survive this reset, while SQL Server drops
			// a session's temporary tables.
			mbFormatOnly = false;
			mbBrowseInfo = false;
			try
			{
				using (SqliteCommand command = mConnection.CreateCommand())
				{
					command.CommandText = "ROLLBACK";
					command.ExecuteNonQuery();
				}
			}
			catch (SqliteException)
			{
			}
		}

		private byte[] ReadExactly(int count)
		{
			byte[] data = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = mStream.Read(data, read, count - read);
				if (n <= 0) return null;
				read += n;
			}
			return data;
		}

		private void Send(byte type, byte[] payload)
		{
			int chunk = miPacketSize - 8;
			int offset = 0;
			byte packetId = 1;
			do
			{
				int length = Math.Min(chunk, payload.Length - offset);
				bool last = offset + length >= payload.Length;
				byte[] packet = new byte[length + 8];
				packet[0] = type;
				packet[1] = (byte)(last ? 1 : 0);
				packet[2] = (byte)((length + 8) >> 8);
				packet[3] = (byte)(length + 8);
				packet[6] = packetId++;
				Array.Copy(payload, offset, packet, 8, length);
				mStream.Write(packet, 0, packet.Length);
				offset += length;
			}
			while (offset < payload.Length);
			mStream.Flush();
		}

		private static byte[] PreLoginResponse()
		{
			// VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then the data.
			byte[][] options = {
				new byte[] { 11, 0, 0, 0, 0, 0 },
				new byte[] { 0x02 },
				new byte[] { 0x00 },
				new byte[] { 0, 0, 0, 0 },
				new byte[] { 0x00 } };
			MemoryStream ms = new MemoryStream();
			int offset = options.Length * 5 + 1;
			for (int i = 0; i < options.Length; i++)
			{
				ms.WriteByte((byte)i);
				ms.WriteByte((byte)(offset >> 8));
				ms.WriteByte((byte)offset);
				ms.WriteByte(0);
				ms.WriteByte((byte)options[i].Length);
				offset += options[i].Length;
			}
			ms.WriteByte(0xFF);
			foreach (byte[] option in options) ms.Write(option, 0, option.Length);
			return ms.ToArray();
		}

		/// <summary>
		/// Only SQL Server logins are served; the database picks the SQLite file.
		/// </summary>
		private bool Login(byte[] login)
		{
			int requested = BitConverter.ToInt32(login, 8);
			if (requested >= 512 && requested <= 32767) miPacketSize = requested;
			// The password is never read and any non-empty user name is let in, while SQL Server
			// checks both.
			string user = LoginString(login, 40);
			string database = LoginString(login, 68);
			TokenWriter tokens = new TokenWriter();
			if (user.Length == 0)
			{
				tokens.Error(18452, "Login failed. The login is from an untrusted domain and cannot be used with Windows authentication.");
				tokens.Done(DoneToken, 0x02, 0, -1);
				Send(0x04, tokens.ToArray());
				return false;
			}
			// An empty name means master here; SQL Server uses the login's default database.
			if (database.Length == 0) database = "master";
			// A database name with no file yet gives a new, empty SQLite file, while SQL Server
			// refuses a database that does not exist.
			mConnection = new SqliteConnection("Data Source=" + Path.Combine(msDataFolder, database + ".db") + ";Version=3");
			mConnection.Open();

			tokens.EnvChange(1, database, "master");
			tokens.EnvChangeCollation();
			tokens.EnvChange(4, miPacketSize.ToString(), miPacketSize.ToString());
			tokens.LoginAck();
			tokens.Done(DoneToken, 0, 0, -1);
			Send(0x04, tokens.ToArray());
			return true;
		}

		private static string LoginString(byte[] login, int position)
		{
			int offset = BitConverter.ToUInt16(login, position);
			int length = BitConverter.ToUInt16(login, position + 2);
			return Encoding.Unicode.GetString(login, offset, length * 2);
		}

		private static int HeadersLength(byte[] message)
		{
			return BitConverter.ToInt32(message, 0);
		}

		/// <summary>
		/// sp_executesql: the statement, its parameter list, then the parameter values.
		/// </summary>
		private byte[] Rpc(byte[] message)
		{
			RpcReader reader = new RpcReader(message, HeadersLength(message));
			string procedure = reader.ReadProcedure();
			List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
			while (!reader.AtEnd)
			{
				parameters.Add(reader.ReadParameter());
			}
			// Every other procedure, including system procedures that SQL Server has, gets error
			// 2812 here.
			if (procedure.ToLowerInvariant() != "sp_executesql" || parameters.Count < 1)
			{
				TokenWriter error = new TokenWriter();
				error.Error(2812, "Could not find stored procedure '" + procedure + "'.");
				error.Done(DoneProcToken, 0x02, 0, -1);
				return error.ToArray();
			}
			int values = Math.Min(2, parameters.Count);
			return Batch((string)parameters[0].Value, parameters.GetRange(values, parameters.Count - values), true);
		}

		private byte[] Batch(string sql, List<KeyValuePair<string, object>> parameters, bool inProc)
		{
			TokenWriter tokens = new TokenWriter();
			byte done = inProc ? DoneInProcToken : DoneToken;
			List<string> statements = StatementTranslator.Split(sql);
			bool failed = false;
			foreach (string original in statements)
			{
				try
				{
					Execute(StatementTranslator.Translate(original), parameters, tokens, done);
				}
				catch (Exception e)
				{
					// Every failure gets number 50000 and SQLite's message rather than SQL
					// Server's own number and text, and the statements after it in the batch are
					// not run, although SQL Server goes on after many statement errors.
					tokens.Error(50000, e.Message.Replace("\r\n", " ").Trim());
					tokens.Done(done, 0x02, 0, -1);
					failed = true;
					break;
				}
			}
			if (inProc)
			{
				tokens.ReturnStatus(failed ? 1 : 0);
				tokens.Done(DoneProcToken, (ushort)(failed ? 0x02 : 0), 0xE0, -1);
			}
			else if (!failed)
			{
				tokens.Done(DoneToken, 0, 0, -1);
			}
			return tokens.ToArray();
		}

		private void Execute(string statement, List<KeyValuePair<string, object>> parameters, TokenWriter tokens, byte done)
		{
			// The SET options that SqlClient sends are answered here; any other SET goes to SQLite.
			Match set = Regex.Match(statement, @"^SET\s+(FMTONLY|NO_BROWSETABLE|TRANSACTION)\b(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (set.Success)
			{
				// SET TRANSACTION, such as an isolation level, is answered as done but changes
				// nothing here, unlike in SQL Server.
				bool on = Regex.IsMatch(set.Groups[2].Value, @"^\s*ON\s*$", RegexOptions.IgnoreCase);
				string option = set.Groups[1].Value.ToUpperInvariant();
				if (option == "FMTONLY") mbFormatOnly = on;
				else if (option == "NO_BROWSETABLE") mbBrowseInfo = on;
				tokens.Done(done, 0x01, 0, -1);
				return;
			}

			// With FMTONLY ON, as in SQL Server, only the shape of a query is returned and nothing
			// else is run.
			if (mbFormatOnly && !Regex.IsMatch(statement, @"^\(*\s*(SELECT|WITH|VALUES)\b", RegexOptions.IgnoreCase))
			{
				tokens.Done(done, 0x01, 0, -1);
				return;
			}
			using (SqliteCommand command = mConnection.CreateCommand())
			{
				command.CommandText = statement;
				if (parameters != null)
				{
					foreach (KeyValuePair<string, object> parameter in parameters)
					{
						if (statement.IndexOf(parameter.Key, StringComparison.OrdinalIgnoreCase) != -1)
						{
							command.Parameters.Add(new SqliteParameter(parameter.Key, parameter.Value));
						}
					}
				}
				// Browse mode, as in SQL Server, adds the key columns that the select lacks, hidden.
				CommandBehavior behavior = (mbFormatOnly ? CommandBehavior.SchemaOnly : CommandBehavior.Default) | (mbBrowseInfo ? CommandBehavior.KeyInfo : CommandBehavior.Default);
				using (SqliteDataReader reader = command.ExecuteReader(behavior))
				{
					if (reader.FieldCount == 0)
					{
						bool counts = Regex.IsMatch(statement, @"^(INSERT|UPDATE|DELETE)\b", RegexOptions.IgnoreCase);
						tokens.Done(done, 0x01, 0xC3, counts && !mbFormatOnly ? reader.RecordsAffected : -1);
						return;
					}
					WriteResult(reader, tokens, done);
				}
			}
		}

		private void WriteResult(SqliteDataReader reader, TokenWriter tokens, byte done)
		{
			int count = reader.FieldCount;
			List<object[]> rows = new List<object[]>();
			while (!mbFormatOnly && reader.Read())
			{
				object[] row = new object[count];
				reader.GetValues(row);
				rows.Add(row);
			}

			DataTable schema = reader.GetSchemaTable();
			ResultColumn[] columns = new ResultColumn[count];
			List<string> tables = new List<string>();
			for (int i = 0; i < count; i++)
			{
				List<object> values = new List<object>();
				foreach (object[] row in rows) values.Add(row[i]);
				ResultColumn column = new ResultColumn();
				column.Name = reader.GetName(i);
				column.Type = ResultColumn.MapType(reader.GetDataTypeName(i), values);
				DataRow info = schema.Rows[i];
				column.BaseTable = info["BaseTableName"] as string;
				column.BaseColumn = info["BaseColumnName"] as string;
				column.IsKey = info["IsKey"] is bool && (bool)info["IsKey"];
				column.IsHidden = info["IsHidden"] is bool && (bool)info["IsHidden"];
				column.AllowNull = !(info["AllowDBNull"] is bool) || (bool)info["AllowDBNull"];
				if (!string.IsNullOrEmpty(column.BaseTable) && !tables.Contains(column.BaseTable)) tables.Add(column.BaseTable);
				columns[i] = column;
			}

			BinaryWriter w = tokens.Writer;
			w.Write((byte)0x81);
			w.Write((ushort)count);
			foreach (ResultColumn column in columns) column.WriteMetaData(tokens);
			if (mbBrowseInfo)
			{
				WriteBrowseInfo(tokens, columns, tables);
			}
			foreach (object[] row in rows)
			{
				w.Write((byte)0xD1);
				for (int i = 0; i < count; i++) columns[i].WriteValue(w, row[i]);
			}
			tokens.Done(done, 0x01, 0xC1, mbFormatOnly ? -1 : rows.Count);
		}

		/// <summary>
		/// TABNAME and COLINFO: the base table of each column and whether it is part of the key.
		/// </summary>
		private static void WriteBrowseInfo(TokenWriter tokens, ResultColumn[] columns, List<string> tables)
		{
			TokenWriter names = new TokenWriter();
			foreach (string table in tables)
			{
				names.Writer.Write((byte)1);
				names.UsVarChar(table);
			}
			tokens.WithLength(0xA4, names);

			TokenWriter info = new TokenWriter();
			for (int i = 0; i < columns.Length; i++)
			{
				ResultColumn column = columns[i];
				int table = string.IsNullOrEmpty(column.BaseTable) ? 0 : tables.IndexOf(column.BaseTable) + 1;
				bool renamed = table != 0 && column.BaseColumn != null && column.BaseColumn != column.Name;
				info.Writer.Write((byte)(i + 1));
				info.Writer.Write((byte)table);
				info.Writer.Write((byte)((table == 0 ? 0x04 : 0) | (column.IsKey ? 0x08 : 0) | (column.IsHidden ? 0x10 : 0) | (renamed ? 0x20 : 0)));
				if (renamed) info.BVarChar(column.BaseColumn);
			}
			tokens.WithLength(0xA5, info);
		}
	}
}
