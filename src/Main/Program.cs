using System;
using System.Windows.Forms;
using SQLTree.Main.Actions;
using SQLTree.Utilities;
using SQLTree.Data;

namespace SQLTree.Main
{
	/// <summary>
	/// Entry point of the desktop tool.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			Application.Run(new MainWindow());
		}
	}
}
