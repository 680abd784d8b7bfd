using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace SQLTree.Main.Resources
{
	/// <summary>
	/// Reads the icons, code templates and text files embedded in the program under
	/// "SQLTree.Main.Resources.". Each icon is loaded once, so the same name always gives the
	/// same Icon object.
	/// </summary>
	public class ResoucreManager
	{
		private const string ResourcePrefix = "SQLTree.Main.Resources.";
		private static Dictionary<string, Icon> mIcons = new Dictionary<string, Icon>();

		public static Icon GetIcon(string name)
		{
			if (!mIcons.ContainsKey(name))
			{
				using (Stream stream = OpenResource("Icons." + name + ".ico"))
				{
					mIcons.Add(name, new Icon(stream));
				}
			}
			return mIcons[name];
		}

		public static string GetTemplate(string fileName)
		{
			return GetResourceString("Templates." + fileName);
		}

		public static string GetResourceString(string name)
		{
			using (StreamReader reader = new StreamReader(OpenResource(name)))
			{
				return reader.ReadToEnd();
			}
		}

		private static Stream OpenResource(string name)
		{
			return Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourcePrefix + name);
		}
	}
}
