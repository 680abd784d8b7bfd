using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using SQLTree.Main;
using SQLTree.Main.Actions;
using SQLTree.Utilities;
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

		[Fact]
		public void WrittenExecutableRunsTheEmbeddedProjectFromAnyFolder()
		{
			SetupAction setup = mServer.MakeSetup();
			PlainCodeAction plain = ProjectBuilder.Create<PlainCodeAction>("Code - Plain", "Plain");
			plain.Code = "public void Run()\n{\n\tExecute(\"INSERT INTO Made VALUES (\" + Value + \")\");\n}";
			SQLScriptAction inactive = ProjectBuilder.Script("INSERT INTO Made VALUES (99)");
			inactive.Active = false;
			TreeNode root = new TreeNode("Root");
			foreach (IAction action in new IAction[] { setup, ProjectBuilder.Variables("Value", "Int32", "42"), ProjectBuilder.Script("CREATE TABLE Made (ID int)"), plain, inactive })
			{
				TreeNode node = new TreeNode(action.Name);
				node.Tag = action;
				root.Nodes.Add(node);
			}
			TreeView trv = new TreeView();
			trv.Nodes.Add(root);

			string folder = Path.Combine(Path.GetTempPath(), "SQLTree.Exe." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(folder, "build"));
			string exe = Path.Combine(folder, "Project.exe");
			MainWindow.MakeExecutable(exe, trv, new RegistrySetting(Microsoft.Win32.Registry.CurrentUser, @"Software\SQLTree"), Path.Combine(folder, "build"));

			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\"");
			psi.UseShellExecute = false;
			psi.WorkingDirectory = Path.GetTempPath();
			using (Process process = Process.Start(psi))
			{
				Assert.True(process.WaitForExit(120000));
			}
			using (SQLTree.Data.IDataAccessor da = mServer.Connect(setup))
			{
				object[][] rows = da.GetDataRaw("SELECT ID FROM Made");
				Assert.Single(rows);
				Assert.Equal(42, rows[0][0]);
			}
			Directory.Delete(folder, true);
		}
	}
}
