namespace SQLTree.Utilities
{
	/// <summary>
	/// Hierarchical named settings; the indexers return child folders.
	/// </summary>
	public interface ISettings
	{
		string Name { get; }

		string get_Setting(string sName);
		string get_Setting(string sName, string sDefault);
		string[] get_SettingNames();
		void set_Setting(string sName, string Value);
		
		ISettings this[string name] { get; }
		ISettings this[int index] { get; }

		int Count { get; }
		void Remove(string name);
		void RemoveFolder(string name);

		/// <summary>
		/// With recursive false, child folders are not copied.
		/// </summary>
		void CopyTo(ISettings settings, bool recursive);
	}
}
