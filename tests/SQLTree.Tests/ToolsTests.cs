using System;
using System.Collections.Generic;
using Microsoft.Win32;
using SQLTree.Data;
using SQLTree.Main;
using SQLTree.Main.Actions;
using SQLTree.Utilities;
using Xunit;

namespace SQLTree.Tests
{
	/// <summary>
	/// Options, Query Sandbox and About.
	/// </summary>
	[Collection("Database")]
	public class ToolsTests
	{
		private StandInServer mServer;

		public ToolsTests(StandInServer server)
		{
			mServer = server;
		}

		/// <summary>
		/// The options that the main window merges at start: On Startup, then each code type's.
		/// </summary>
		private static GlobalOptionManager StartOptions(string key, out GlobalOption.Typed<StartupProjectSource> startup, out PlainCodeActionType plain, out ChangeValueCodeActionType modify)
		{
			plain = new PlainCodeActionType();
			modify = new ChangeValueCodeActionType();
			startup = new GlobalOption.Typed<StartupProjectSource>("General\\Main", "On Startup", StartupProjectSource.New);
			List<GlobalOption> options = new List<GlobalOption>();
			options.Add(startup);
			options.AddRange(plain.GlobalOptions);
			options.AddRange(modify.GlobalOptions);
			return new GlobalOptionManager(options, new RegistrySetting(Registry.CurrentUser, key)["GlobalOptions"]);
		}

		[Fact]
		public void OptionsStoredThroughTheManagerAreReadBackAtTheNextStart()
		{
			string key = @"Software\SQLTree.Tests\" + Guid.NewGuid().ToString("N");
			GlobalOption.Typed<StartupProjectSource> startup;
			PlainCodeActionType plain;
			ChangeValueCodeActionType modify;
			GlobalOptionManager manager = StartOptions(key, out startup, out plain, out modify);
			manager.SetGlobalOptionValue("General\\Main", "On Startup", StartupProjectSource.LoadLast);
			manager.SetGlobalOptionValue(@"Actions\Code", "Debug Info", true);
			Assert.True(modify.DebugInfo.Value);

			GlobalOptionManager next = StartOptions(key, out startup, out plain, out modify);
			Assert.Equal(StartupProjectSource.LoadLast, startup.Value);
			Assert.True(plain.DebugInfo.Value);
			Assert.True(modify.DebugInfo.Value);
			Assert.Equal(2, next.GetMergedGlobalOptions().Count);
			Registry.CurrentUser.DeleteSubKeyTree(key);
		}

		[Fact]
		public void SandboxShowsRowsWithColumnNamesOrTheError()
		{
			SetupAction setup = mServer.MakeSetup();
			using (QuerySandboxWindow window = new QuerySandboxWindow(setup.MakeDataAccessor(null)))
			{
				window.Show();
				window.Query = "CREATE TABLE S (ID int, Name nvarchar(9))";
				window.RunQuery();
				window.Query = "INSERT INTO S VALUES (1, 'one')";
				window.RunQuery();
				Assert.Equal("1 rows affected", window.Status);
				window.Query = "SELECT ID, Name AS Label FROM S";
				window.RunQuery();
				Assert.Equal("1 rows", window.Status);
				Assert.Equal("Label", window.Results.Columns[1].ColumnName);
				Assert.Equal("one", window.Results.Rows[0][1]);

				window.Query = "SELECT * FROM Nowhere";
				window.RunQuery();
				Assert.Contains("Nowhere", window.Status);
				window.Close();
			}
		}

		[Fact]
		public void AboutShowsTheFreeVersionLicenceLine()
		{
			using (AboutForm about = new AboutForm())
			{
				about.License += Licensing.GetLicensedTo();
				Assert.Equal("Licensed to: Unlicensed/Free Version", about.License);
			}
		}
	}
}
