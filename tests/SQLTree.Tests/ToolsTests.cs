using System;
using System.Collections.Generic;
using System.Windows.Forms;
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
			// New action types on each call mean the second start sees only what was stored.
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
			// A random key keeps runs from reading each other's stored options.
			string key = @"Software\SQLTree.Tests\" + Guid.NewGuid().ToString("N");
			GlobalOption.Typed<StartupProjectSource> startup;
			PlainCodeActionType plain;
			ChangeValueCodeActionType modify;
			GlobalOptionManager manager = StartOptions(key, out startup, out plain, out modify);
			manager.SetGlobalOptionValue("General\\Main", "On Startup", StartupProjectSource.LoadLast);
			manager.SetGlobalOptionValue(@"Actions\Code", "Debug Info", true);
			// Setting Debug Info once also sets it on modify, which was not named in that call.
			Assert.True(modify.DebugInfo.Value);

			GlobalOptionManager next = StartOptions(key, out startup, out plain, out modify);
			Assert.Equal(StartupProjectSource.LoadLast, startup.Value);
			Assert.True(plain.DebugInfo.Value);
			Assert.True(modify.DebugInfo.Value);
			// Two options: On Startup, and one Debug Info merged from both code types.
			Assert.Equal(2, next.GetMergedGlobalOptions().Count);
			Registry.CurrentUser.DeleteSubKeyTree(key);
		}

		/// <summary>
		/// Types the SQL, clicks Run and returns the status line.
		/// </summary>
		private static string RunQuery(Form window, string sql)
		{
			window.Controls.Find("tecQuery", true)[0].Text = sql;
			((Button)window.Controls.Find("btnRun", true)[0]).PerformClick();
			return window.Controls.Find("lblStatus", true)[0].Text;
		}

		[Fact]
		public void SandboxShowsRowsWithColumnNamesOrTheError()
		{
			SetupAction setup = mServer.MakeSetup();
			// Execute shows the window without blocking, so the test finds it among the open
			// forms.
			new ShowQuerySandboxGlobalCommand().Execute(setup);
			Form window = null;
			foreach (Form form in Application.OpenForms)
			{
				if (form is QuerySandboxWindow) window = form;
			}
			Assert.NotNull(window);
			try
			{
				RunQuery(window, "CREATE TABLE S (ID int, Name nvarchar(9))");
				// The status line reports "1 rows affected" for a change and "1 rows" for a query.
				Assert.Equal("1 rows affected", RunQuery(window, "INSERT INTO S VALUES (1, 'one')"));
				Assert.Equal("1 rows", RunQuery(window, "SELECT ID, Name AS Label FROM S"));
				DataGridView grid = (DataGridView)window.Controls.Find("dgvResults", true)[0];
				// The grid header takes the column alias, Label, not the table column name.
				Assert.Equal("Label", grid.Columns[1].HeaderText);
				Assert.Equal("one", grid.Rows[0].Cells[1].Value);

				// On error the status line shows the message, which names the missing table.
				Assert.Contains("Nowhere", RunQuery(window, "SELECT * FROM Nowhere"));
			}
			finally
			{
				// Closing in finally keeps a failed test from leaving the window open for later
				// tests.
				window.Close();
				window.Dispose();
			}
		}

		[Fact]
		public void AboutShowsTheFreeVersionLicenceLine()
		{
			using (AboutForm about = new AboutForm())
			{
				// License already holds the label's prefix, and the licensee text is appended to
				// it.
				about.License += Licensing.GetLicensedTo();
				Assert.Equal("Licensed to: Unlicensed/Free Version", about.License);
			}
		}
	}
}
