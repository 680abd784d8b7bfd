using System;
using System.Collections.Generic;
using System.Text;

namespace SQLTree.Utilities
{
	/// <summary>
	/// A named tree of values. ToString writes the children as text, one "name=value" line each
	/// (a null value has no '='), with a node's own children between lines "{" and "}";
	/// Config(string) reads that text back.
	/// </summary>
	public class Config
	{
		private string msName;
		private string msValue;
		private Config mParent;
		private List<Config> mItems = new List<Config>();

		public Config()
		{
		}

		public Config(string text)
		{
			Config current = this;
			Config last = null;
			foreach (string rawLine in text.Split('\n'))
			{
				string line = rawLine.TrimStart('\t').TrimEnd('\r');
				if (line.Length == 0)
				{
					continue;
				}
				if (line == "{")
				{
					current = last;
				}
				else if (line == "}")
				{
					last = current;
					current = current.mParent;
				}
				else
				{
					int split = FindSeparator(line);
					last = current.Add(Unescape(split == -1 ? line : line.Substring(0, split)));
					if (split != -1)
					{
						last.msValue = Unescape(line.Substring(split + 1));
					}
				}
			}
		}

		public string Name
		{
			get { return msName; }
		}

		public string Value
		{
			get { return msValue; }
			set { msValue = value; }
		}

		/// <summary>
		/// The first child with the name, or null when there is none.
		/// </summary>
		public Config this[string name]
		{
			get
			{
				foreach (Config item in mItems)
				{
					if (item.msName == name) return item;
				}
				return null;
			}
		}

		public Config this[int index]
		{
			get { return mItems[index]; }
		}

		public int Count
		{
			get { return mItems.Count; }
		}

		/// <summary>
		/// Position of this node among its parent's children; -1 for a root.
		/// </summary>
		public int Index
		{
			get { return mParent == null ? -1 : mParent.mItems.IndexOf(this); }
		}

		public Config Add(string name)
		{
			Config item = new Config();
			item.msName = name;
			item.mParent = this;
			mItems.Add(item);
			return item;
		}

		public void Remove(int index)
		{
			mItems[index].mParent = null;
			mItems.RemoveAt(index);
		}

		/// <summary>
		/// The children's names joined by the separator.
		/// </summary>
		public string ItemsToString(string separator)
		{
			string[] names = new string[mItems.Count];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = mItems[i].msName;
			}
			return String.Join(separator, names);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			WriteItems(sb, "");
			return sb.ToString();
		}

		private void WriteItems(StringBuilder sb, string indent)
		{
			foreach (Config item in mItems)
			{
				sb.Append(indent + Escape(item.msName));
				if (item.msValue != null)
				{
					sb.Append("=" + Escape(item.msValue));
				}
				sb.Append("\n");
				if (item.mItems.Count > 0)
				{
					sb.Append(indent + "{\n");
					item.WriteItems(sb, indent + "\t");
					sb.Append(indent + "}\n");
				}
			}
		}

		private static string Escape(string text)
		{
			if (text == null) return "";
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '=': sb.Append("\\="); break;
					case '{': sb.Append("\\{"); break;
					case '}': sb.Append("\\}"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		private static string Unescape(string text)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\' && i + 1 < text.Length)
				{
					c = text[++i];
					if (c == 'n') c = '\n';
					else if (c == 'r') c = '\r';
					else if (c == 't') c = '\t';
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Index of the first '=' that is not escaped, or -1.
		/// </summary>
		private static int FindSeparator(string line)
		{
			for (int i = 0; i < line.Length; i++)
			{
				if (line[i] == '\\') i++;
				else if (line[i] == '=') return i;
			}
			return -1;
		}
	}
}
