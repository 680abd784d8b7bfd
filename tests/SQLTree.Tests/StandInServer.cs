using System;
using System.Diagnostics;
using System.IO;
using SQLTree.Data;
using SQLTree.Main.Actions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SQLTree.Tests
{
	/// <summary>
	/// Starts the SQL Server stand-in on a free loopback port with a fresh data folder, for the
	/// tests that need a database.
	/// </summary>
	public class StandInServer : IDisposable
	{
		private Process mProcess;
		private string msDataFolder;
		private int miPort;
		private int miDatabases;

		public StandInServer()
		{
			msDataFolder = Path.Combine(Path.GetTempPath(), "SQLTree.Tests." + Guid.NewGuid().ToString("N"));
			string exe = Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "SqlServerStandIn.exe");
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" 0 \"" + msDataFolder + "\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			mProcess = Process.Start(psi);
			string line = mProcess.StandardOutput.ReadLine();
			if (line == null) throw new Exception("stand-in did not start: " + mProcess.StandardError.ReadToEnd());
			miPort = int.Parse(line.Substring(line.LastIndexOf(':') + 1));
		}

		public string Server
		{
			get { return "127.0.0.1," + miPort; }
		}

		/// <summary>
		/// A setup action, as the program makes it, for a new empty database.
		/// </summary>
		public SetupAction MakeSetup()
		{
			SetupAction setup = (SetupAction)new SetupActionType().CreateNewAction("Setup");
			PointAt(setup);
			return setup;
		}

		/// <summary>
		/// Points a setup action at a new empty database of this server.
		/// </summary>
		public void PointAt(SetupAction setup)
		{
			setup.Server = Server;
			setup.Database = "db" + (++miDatabases);
			setup.Mode = SetupAction.AuthenticationMode.SQLServer;
			setup.UserName = "tester";
			setup.Password = "secret";
		}

		public IDataAccessor Connect(SetupAction setup)
		{
			return setup.MakeDataAccessor(null);
		}

		public void Dispose()
		{
			try
			{
				mProcess.Kill();
			}
			catch
			{
			}
			try
			{
				Directory.Delete(msDataFolder, true);
			}
			catch
			{
			}
		}
	}

	[CollectionDefinition("Database")]
	public class DatabaseCollection : ICollectionFixture<StandInServer>
	{
	}
}
