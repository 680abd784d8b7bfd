/*
 * Presents a registry key as an ISettings node: the key's values are string settings and its
 * subkeys are child nodes, each wrapped in a new RegistrySetting on demand. Opening a child by
 * name creates the subkey when it does not exist, so even reads through the indexer can write to
 * the registry.
 */
using System;
using Microsoft.Win32;

namespace SQLTree.Utilities
{
	public class RegistrySetting : ISettings
	{
		protected RegistryKey mKey;
		public RegistrySetting(RegistryKey key) {
			mKey = key;
		}
		/// <summary>
		/// Opens the subkey for writing and creates it if it is absent.
		/// </summary>
		public RegistrySetting(RegistryKey key, string path) {
			mKey = key.OpenSubKey(path, true);
			if (mKey == null) {
				mKey = key.CreateSubKey(path);
			}
		}

		#region ISettings Members

		/// <summary>
		/// Returns the last segment of the key path, e.g. "HKEY_CURRENT_USER\Software\Tool" gives
		/// "Tool".
		/// </summary>
		public string Name {
			get {
				string result = mKey.Name;
				result = result.Substring(result.LastIndexOf("\\") + 1);
				return result;
			}
		}

		public void SetSetting(string sName, string value) {
			mKey.SetValue(sName, value);
		}
		public string GetSetting(string sName) {
			return GetSetting(sName, "");
		}

		/// <summary>
		/// A missing value yields sDefault from GetValue, and a value of another type fails the
		/// cast and also yields sDefault.
		/// </summary>
		public string GetSetting(string sName, string sDefault) {
			object o = mKey.GetValue(sName, sDefault);
			try {
				return (string)o;
			}
			catch {
				return sDefault;
			}
		}

		public string[] GetSettingNames() {
			return mKey.GetValueNames();
		}

		public ISettings this[string name] {
			get {
				return new RegistrySetting(mKey, name);
			}
		}
		/// <summary>
		/// The index follows the order that GetSubKeyNames returns.
		/// </summary>
		public ISettings this[int index] {
			get {
				return new RegistrySetting(mKey, mKey.GetSubKeyNames()[index]);
			}
		}
		public int Count {
			get {
				return mKey.SubKeyCount;
			}
		}

		public void Remove(string name) {
			mKey.DeleteValue(name, false);
		}
		public void RemoveFolder(string name) {
			mKey.DeleteSubKeyTree(name);
		}
		/// <summary>
		/// Copies this node's values, then, when recursive is set, copies each child into the
		/// target's child of the same name.
		/// </summary>
		public void CopyTo(ISettings settings, bool recursive)
		{
			foreach (string name in GetSettingNames())
			{
				settings.SetSetting(name, GetSetting(name));
			}
			if (recursive)
			{
				for (int i = 0; i < Count; ++i)
				{
					ISettings setting = this[i];
					setting.CopyTo(settings[setting.Name], true);
				}
			}
		}

		#endregion
	}
}
