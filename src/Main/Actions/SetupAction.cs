/*
 * Holds connection settings for a SQL Server database and turns them into a data accessor. Each
 * property setter raises a data-changed event only when the value really changes. Execute builds a
 * new accessor, disposes any accessor already stored under the engine's "DataAccessor" key, and
 * stores the new one there. SaveToXml writes one element per setting, and ReadValueFromXml reads
 * them back by element name, passing any other name to the base class.
 */
using System;
using System.Xml;
using SQLTree.Data;
using SQLTree.Utilities;

namespace SQLTree.Main.Actions
{
	/// <summary>
	/// Connects to the target database. Its run hands the data accessor to the later actions as
	/// the engine data "DataAccessor".
	/// </summary>
	public class SetupAction : ActionBase
	{
		public enum AuthenticationMode
		{
			Windows,
			SQLServer
		}

		// Key and vector that keep the password out of plain sight in the project file.
		private static readonly byte[] PasswordKey = System.Text.Encoding.ASCII.GetBytes("SQLTree.SetupAction.Password.Key");
		private static readonly byte[] PasswordIV = System.Text.Encoding.ASCII.GetBytes("SQLTree.Setup.IV");

		protected string msServer = "";
		protected string msDatabase = "";
		protected AuthenticationMode mMode = AuthenticationMode.Windows;
		protected string msUserName = "";
		protected string msPassword = "";

		public SetupAction(SetupActionType actionType, string name)
			: base(actionType, name)
		{
		}

		public override bool TransactionsValid { get { return false; } }

		public string Server
		{
			get { return msServer; }
			set
			{
				if (msServer == value)
				{
					return;
				}
				msServer = value;
				FireDataChanged();
			}
		}

		public string Database
		{
			get { return msDatabase; }
			set
			{
				if (msDatabase == value)
				{
					return;
				}
				msDatabase = value;
				FireDataChanged();
			}
		}

		public AuthenticationMode Mode
		{
			get { return mMode; }
			set
			{
				if (mMode == value)
				{
					return;
				}
				mMode = value;
				FireDataChanged();
			}
		}

		public string UserName
		{
			get { return msUserName; }
			set
			{
				if (msUserName == value)
				{
					return;
				}
				msUserName = value;
				FireDataChanged();
			}
		}

		public string Password
		{
			get { return msPassword; }
			set
			{
				if (msPassword == value)
				{
					return;
				}
				msPassword = value;
				FireDataChanged();
			}
		}

		/// <summary>
		/// Opens a connection with the current settings; the caller disposes the accessor. With
		/// an engine, the connection is reported as a message of this action.
		/// </summary>
		public IDataAccessor MakeDataAccessor(ExecutionEngine engine)
		{
			string[] keys;
			string[] values;
			// SQL Server mode passes the stored user name and password; any other mode uses
			// integrated security with SSPI, so UserName and Password are ignored in that case.
			if (mMode == AuthenticationMode.SQLServer)
			{
				keys = new string[] { "Data Source", "Initial Catalog", "User ID", "Password" };
				values = new string[] { msServer, msDatabase, msUserName, msPassword };
			}
			else
			{
				keys = new string[] { "Data Source", "Initial Catalog", "Integrated Security" };
				values = new string[] { msServer, msDatabase, "SSPI" };
			}
			if (engine != null)
			{
				engine.PostMessage(this, ActionMessageType.Info, "Connecting to " + msDatabase + " on " + msServer);
			}
			// The profile is named after this action and pairs each key with the value at the same
			// index, so keys and values must stay the same length.
			return new SQLServerDataAccessor(new Profile(msName, keys, values));
		}

		public override void Execute(ExecutionEngine engine)
		{
			// The new accessor is made before the old one is disposed, so if creating it throws,
			// the previously stored accessor is left untouched.
			IDataAccessor da = MakeDataAccessor(engine);
			if (engine.Data.ContainsKey("DataAccessor"))
			{
				((IDataAccessor)engine.Data["DataAccessor"]).Dispose();
			}
			// The indexer adds or overwrites the entry, so a second setup action replaces the
			// first one's accessor.
			engine.Data["DataAccessor"] = da;
		}

		public override void SaveToXml(XmlWriter writer)
		{
			base.SaveToXml(writer);

			writer.WriteStartElement("Server");
			writer.WriteString(msServer);
			writer.WriteEndElement();

			writer.WriteStartElement("Database");
			writer.WriteString(msDatabase);
			writer.WriteEndElement();

			writer.WriteStartElement("Mode");
			// Mode is written as its enum name, such as SQLServer.
			writer.WriteString(mMode.ToString());
			writer.WriteEndElement();

			writer.WriteStartElement("UserName");
			writer.WriteString(msUserName);
			writer.WriteEndElement();

			writer.WriteStartElement("Password");
			// The password is stored encrypted with this class's key and vector, and
			// ReadValueFromXml decrypts it with the same pair, so changing either one makes the
			// passwords in saved projects unreadable.
			writer.WriteString(Cryptography.Encrypt(msPassword, PasswordKey, PasswordIV));
			writer.WriteEndElement();
		}

		public override void ReadValueFromXml(XmlReader reader, bool keepIDs)
		{
			if (reader.Name == "Server")
			{
				msServer = (string)Xml.ReadValue(reader, typeof(string), XmlFormat.Normal);
			}
			else if (reader.Name == "Database")
			{
				msDatabase = (string)Xml.ReadValue(reader, typeof(string), XmlFormat.Normal);
			}
			else if (reader.Name == "Mode")
			{
				mMode = (AuthenticationMode)Xml.ReadValue(reader, typeof(AuthenticationMode), XmlFormat.Normal);
			}
			else if (reader.Name == "UserName")
			{
				msUserName = (string)Xml.ReadValue(reader, typeof(string), XmlFormat.Normal);
			}
			else if (reader.Name == "Password")
			{
				msPassword = Cryptography.Decrypt((string)Xml.ReadValue(reader, typeof(string), XmlFormat.Normal), PasswordKey, PasswordIV);
			}
			else
			{
				// Names not handled here, including the base class's own elements, go to the base
				// reader.
				base.ReadValueFromXml(reader, keepIDs);
			}
		}
	}
}
