/*
 * Presents a Config tree as nested settings. Each node keeps its name-value pairs under a
 * "Settings" child and its sub-folders under a "Children" child, and both are created on first
 * access. Reading a folder by name creates it when it is missing, so lookups can grow the tree.
 * CopyTo walks these nodes to copy values, and optionally the whole subtree, into another
 * ISettings.
 */
using System;
using System.Collections.Generic;

namespace SQLTree.Utilities
{
	public class ConfigSetting : ISettings
	{
		public const string SettingsKey = "Settings";
		public const string ChildrenKey = "Children";

		protected Config mConfig;

		public ConfigSetting(Config cfg)
		{
			this.mConfig = cfg;
		}
		public ConfigSetting(string configSource)
		{
			Config config = new Config(configSource);
			this.mConfig = config;
		}


		public string Name
		{
			get
			{
				return mConfig.Name;
			}
		}

		/// <summary>
		/// Adds the entry when the name is not yet present, then sets the value, so an existing
		/// value is overwritten.
		/// </summary>
		public void SetSetting(string sName, string value)
		{
			Config cfg = SettingsCfg;
			Config cfgSetting = cfg[sName];

			if ( cfg[sName] == null )
				cfgSetting = cfg.Add(sName);
			cfgSetting.Value = value;
		}

		public string GetSetting(string sName)
		{
			Config cfg = SettingsCfg;
			Config cfgSetting = cfg[sName];

			if ( cfgSetting == null )
				return null;
			return cfgSetting.Value;
		}

		public string GetSetting(string sName, string sDefault)
		{
			string sRes = this.GetSetting(sName);
			if ( sRes != null )
				return sRes;
			return sDefault;
		}

		/// <summary>
		/// Names are joined with commas and split again, so a name containing a comma comes back as
		/// two names. No settings give no names.
		/// </summary>
		public string[] GetSettingNames()
		{
			Config cfg = SettingsCfg;
			return cfg.ItemsToString(",").Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// A missing folder is added and returned empty, so this never returns null.
		/// </summary>
		public ISettings this[string name]
		{
			get
			{
				Config cfg = ChildrenCfg;
				Config cfgProf = cfg[name];

				if ( cfgProf != null )
					return new ConfigSetting(cfgProf);

				// create empty profile
				cfgProf = cfg.Add(name);

				// return the new empty profile as a ConfigSetting
				return new ConfigSetting(cfgProf);
			}
		}
		public ISettings this[int index]
		{
			get 
			{
				Config cfg = ChildrenCfg;
				return new ConfigSetting(cfg[index]);
			}
		}
		
		/// <summary>
		/// Counts child folders, not settings; this[int] indexes the same list.
		/// </summary>
		public int Count
		{
			get
			{
				Config cfg = ChildrenCfg;
				return cfg.Count;
			}
		}

		/// <summary>
		/// Remove deletes a setting while RemoveFolder deletes a child folder; both ignore an
		/// unknown name.
		/// </summary>
		public void Remove(string name)
		{
			Config cfg = SettingsCfg;
			if ( cfg[name] != null )
			{
				cfg.Remove(cfg[name].Index);
			}
		}

		public void RemoveFolder(string name)
		{
			Config cfg = ChildrenCfg;
			if ( cfg[name] != null )
			{
				cfg.Remove(cfg[name].Index);
			}
		}

		private Config ChildrenCfg
		{
			get
			{
				Config cfg = this.mConfig[ChildrenKey];
				if ( cfg != null )
					return cfg;
				return this.mConfig.Add(ChildrenKey);
			}
		}

		private Config SettingsCfg
		{
			get
			{
				Config cfg = this.mConfig[SettingsKey];
				if ( cfg != null )
					return cfg;
				return this.mConfig.Add(SettingsKey);
			}
		}

		/// <summary>
		/// Copies values first; when recursive, each child is copied into the target's folder of
		/// the same name, which the target's name indexer supplies. Nothing is removed from the
		/// target.
		/// </summary>
		public void CopyTo(ISettings settings, bool recursive)
		{
			string[] settingsNames = this.GetSettingNames();
			string setting;

			for ( int k = 0;k < settingsNames.Length;k++ )
			{
				setting = settingsNames[k];
				settings.SetSetting(setting,this.GetSetting(setting));
			}

			if ( recursive )
			{
				for ( int k = 0;k < this.Count;k++ )
				{
					ISettings thisChild = this[k];
					thisChild.CopyTo(settings[thisChild.Name],true);

				}
			}
		}
	}
}
