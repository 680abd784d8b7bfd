/*
 * Keeps an assembly and a class name, and builds an instance of that class on demand. The instance
 * is cast to T, with trace lines before and after.
 */
using System;
using System.Reflection;
using System.Diagnostics;

namespace SQLTree.Utilities.Plugins
{
	public class PluginItem<T>
	{
		protected Assembly mAssembly;
		protected string mClassName;

		protected internal PluginItem(Assembly assembly, string className)
		{
			mAssembly = assembly;
			mClassName = className;
		}

		public Assembly Assembly
		{
			get { return mAssembly; }
		}

		public string ClassName
		{
			get { return mClassName; }
		}

		public virtual T CreateInstance()
		{
			Trace.WriteLine("Creating Plugin of type \"" + mClassName + "\"...", GetType().Name);
			try
			{
				// Assembly.CreateInstance gives null when no such type exists, so a reference-type
				// T can come back null.
				T plugin = (T)mAssembly.CreateInstance(mClassName);
				Trace.WriteLine("Plugin of type \"" + mClassName + "\" created sucessfully", GetType().Name);
				return plugin;
			}
			catch (Exception e)
			{
				// Each exception in the inner chain is traced on its own before rethrowing.
				Exception current = e;
				while (current != null)
				{
					Trace.WriteLine(current.ToString(), "Error in " + GetType().Name);
					current = current.InnerException;
				}
				throw e;
			}
		}

	}
}
