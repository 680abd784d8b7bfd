using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace SQLTree.Executer
{
	/// <summary>
	/// The standalone executable that Make Executable writes. It carries the program
	/// (SQLTree.exe), the project (Source.stp) and the settings (Settings.cfg) as resources, and
	/// runs the project's active actions in the progress dialog. The program is written to a
	/// folder of its own, which is the current directory while the actions run.
	/// </summary>
	public class Program
	{
		private static Assembly mProgram;

		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			Assembly self = Assembly.GetExecutingAssembly();
			string folder = Path.Combine(Path.GetTempPath(), "SQLTree.Executer." + Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			try
			{
				string programFile = Path.Combine(folder, "SQLTree.exe");
				File.WriteAllBytes(programFile, ReadResource(self, "SQLTree.exe"));
				mProgram = Assembly.LoadFrom(programFile);
				AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveProgram);
				Directory.SetCurrentDirectory(folder);

				string settings = System.Text.Encoding.UTF8.GetString(ReadResource(self, "Settings.cfg"));
				TreeView trv = new TreeView();
				ComboBox cbo = new ComboBox();
				Type mainWindow = mProgram.GetType("SQLTree.Main.MainWindow", true);
				using (Stream source = new MemoryStream(ReadResource(self, "Source.stp")))
				{
					mainWindow.GetMethod("LoadFromFile", new Type[] { typeof(Stream), typeof(TreeView), typeof(ComboBox) }).Invoke(null, new object[] { source, trv, cbo });
				}
				mainWindow.GetMethod("RunActions", new Type[] { typeof(TreeView), typeof(string) }).Invoke(null, new object[] { trv, settings });
			}
			catch (TargetInvocationException ex)
			{
				MessageBox.Show(ex.InnerException.ToString(), "SQLTree", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Directory.SetCurrentDirectory(Path.GetTempPath());
				try
				{
					Directory.Delete(folder, true);
				}
				catch
				{
				}
			}
		}

		private static Assembly ResolveProgram(object sender, ResolveEventArgs args)
		{
			return new AssemblyName(args.Name).Name == "SQLTree" ? mProgram : null;
		}

		private static byte[] ReadResource(Assembly assembly, string name)
		{
			using (Stream stream = assembly.GetManifestResourceStream(name))
			{
				byte[] data = new byte[stream.Length];
				int read = 0;
				while (read < data.Length)
				{
					read += stream.Read(data, read, data.Length - read);
				}
				return data;
			}
		}
	}
}
