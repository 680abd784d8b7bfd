using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using SQLTree.Main;
using SQLTree.Main.Actions;
using Xunit;

namespace SQLTree.Tests
{
	[Collection("Database")]
	public class MakeExecutableTests
	{
		private StandInServer mServer;

		public MakeExecutableTests(StandInServer server)
		{
			mServer = server;
		}

		/// <summary>
		/// Build > Make Executable on a window that holds the project, then the written .exe
		/// started from another folder.
		/// </summary>
		[Fact]
		public void WrittenExecutableRunsTheEmbeddedProjectFromAnyFolder()
		{
			SetupAction setup;
			string folder = Path.Combine(Path.GetTempPath(), "SQLTree.Exe." + Guid.NewGuid().ToString("N"));
			string exe = Path.Combine(folder, "Project.exe");
			Directory.CreateDirectory(folder);
			try
			{
				using (WindowDriver driver = new WindowDriver())
				{
					TreeNode root = driver.Tree.Nodes[0];
					driver.Tree.SelectedNode = root;
					setup = (SetupAction)driver.New("Setup").Tag;
					// Each PointAt gives a new database name, so the later row check sees only
					// this run's rows.
					mServer.PointAt(setup);
					// New leaves the new node selected, so the root is reselected each time to
					// keep every action at top level.
					driver.Tree.SelectedNode = root;
					((VariableAction)driver.New("Global Variables").Tag).VariableInstances.Add(new VariableInstance("Value", "Int32", "42", ""));
					driver.Tree.SelectedNode = root;
					((SQLScriptAction)driver.New("SQL Script").Tag).SQL = "CREATE TABLE Made (ID int)";
					driver.Tree.SelectedNode = root;
					((PlainCodeAction)driver.New("Code - Plain").Tag).Code = "public void Run()\n{\n\tExecute(\"INSERT INTO Made VALUES (\" + Value + \")\");\n}";
					driver.Tree.SelectedNode = root;
					TreeNode inactive = driver.New("SQL Script");
					((SQLScriptAction)inactive.Tag).SQL = "INSERT INTO Made VALUES (99)";
					driver.Tree.SelectedNode = inactive;
					// The row check expects exactly one row, so this script's insert of 99 must be
					// skipped.
					driver.Click("isActiveToolStripMenuItem_Click", null);
					driver.Window.MakeExecutable(exe);
				}

				ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\"");
				psi.UseShellExecute = false;
				// The working folder is not the exe's folder, so the run cannot rely on project
				// files beside it.
				psi.WorkingDirectory = Path.GetTempPath();
				using (Process process = Process.Start(psi))
				{
					// After two minutes the process is killed before failing, so no run is left
					// behind.
					if (!process.WaitForExit(120000))
					{
						process.Kill();
						Assert.Fail("the executable did not end");
					}
				}
				using (SQLTree.Data.IDataAccessor da = mServer.Connect(setup))
				{
					object[][] rows = da.GetDataRaw("SELECT ID FROM Made");
					Assert.Single(rows);
					Assert.Equal(42, rows[0][0]);
				}
			}
			finally
			{
				// Runs in finally, so the written exe is removed even when an assert fails.
				Directory.Delete(folder, true);
			}
		}
	}
}
