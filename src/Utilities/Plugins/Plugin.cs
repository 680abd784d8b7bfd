/*
 * Finds plugin types in assemblies: it collects each public, concrete, non-interface type that
 * implements the interface T (matched by full name) or derives from class T, unless the type is
 * marked with IgnoreAsPluginAttribute. For each match it stores a PluginItem built from the
 * assembly and the type's full name. LoadAssemblies supplies those assemblies by loading each
 * *.dll in a folder and, if asked, in its subfolders. Items are then read by position or by
 * ClassName.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Reflection;
using System.IO;
using System.Runtime.Remoting;
using System.Diagnostics;
using System.Collections;

namespace SQLTree.Utilities.Plugins
{
	public class PluginCollection<T> : ICollection
	{
		protected List<PluginItem<T>> mList = new List<PluginItem<T>>();

		protected void Add(PluginItem<T> item)
		{
			mList.Add(item);
		}

		public PluginItem<T> this[int index]
		{
			get { return mList[index]; }
		}

        /// <summary>
        /// Linear search returning the first item whose ClassName matches, or null when none does.
        /// </summary>
        public PluginItem<T> this[string className]
        {
            get {
                for (int i = 0; i < Count; ++i)
                {
                    if (this[i].ClassName == className)
                    {
                        return this[i];
                    }
                }
                return null;
            }
        }

        public int Count
        {
			get { return mList.Count; }
		}

		public void AddAssemblies(Assembly[] source) {
			for (int i = 0; i < source.GetLength(0); ++i) {
				AddAssembly(source[i]);
			}
		}
		/// <summary>
		/// A null assembly is ignored. Any exception while reading modules or types is written to
		/// Trace and ends the scan of this assembly, and items added before it stay in the
		/// collection. T itself is never added, since IsSubclassOf is false for the type itself and
		/// GetInterface finds only interfaces a type implements.
		/// </summary>
		public void AddAssembly(Assembly source)
		{
			if (source == null)
				return;

			Type t = typeof(T);
			try {
				Module[] modules = source.GetModules(false);
				for (int i = 0; i < modules.GetLength(0); ++i)
				{
					Type[] types = modules[i].GetTypes();
					for (int j = 0; j < types.GetLength(0); ++j)
					{
						if ((types[j].GetInterface(t.FullName) != null) || types[j].IsSubclassOf(t))
						{
							if (!types[j].IsInterface && 
                                !types[j].IsAbstract && 
                                types[j].IsPublic &&
                                types[j].GetCustomAttributes(typeof(IgnoreAsPluginAttribute), false).Length == 0)
							{
								Add(CreateNewItem(source, types[j].FullName));
							}
						}
					}
				}
			}
			catch (Exception ex) {
				Trace.WriteLine("Error reading assembly '" + source.FullName + "': " + ex.Message);
			}
		}

		private PluginItem<T> CreateNewItem(Assembly assembly, string className) {
			return new PluginItem<T>(assembly, className);
		}

		public static Assembly[] LoadAssemblies(string path) {
			return LoadAssemblies(path, false);
		}
		public static Assembly[] LoadAssemblies(string path, bool recursive) {
			ArrayList result = new ArrayList();
			DirectoryInfo dir = new DirectoryInfo(path);
			AddAssemblies(result, dir, recursive);
			return (Assembly[])result.ToArray(typeof(Assembly));
		}
		/// <summary>
		/// Files that fail to load are skipped silently; when recursive is true, subfolders are
		/// walked depth-first.
		/// </summary>
		private static void AddAssemblies(ArrayList result, DirectoryInfo dir, bool recursive) {
			FileInfo[] files = dir.GetFiles("*.dll");
			for (int i = 0; i < files.GetLength(0); ++i)
			{
				try {
					result.Add(Assembly.LoadFrom(files[i].FullName));
				}
				catch 
				{ }
			}
			if (recursive) {
				DirectoryInfo[] children = dir.GetDirectories();
				for (int i = 0; i < children.Length; ++i)
				{
					AddAssemblies(result, children[i], recursive);
				}
			}
		}

		void ICollection.CopyTo(Array array, int index) {
			throw new Exception("The method or operation is not implemented.");
		}
		bool ICollection.IsSynchronized {
			get { return false; }
		}
		object ICollection.SyncRoot {
			get { return mList; }
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return mList.GetEnumerator();
		}
	}

	/// <summary>
	/// Marks a type so AddAssembly skips it even when it matches T; only an attribute declared on
	/// the type itself counts, because the lookup does not search inherited attributes.
	/// </summary>
	public class IgnoreAsPluginAttribute : Attribute { }
}
