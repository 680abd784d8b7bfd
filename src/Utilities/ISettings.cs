/*
 * Stores named string settings in a hierarchy of folders: they are read with an optional default
 * and written, child folders are reached by name or index, and a folder can be copied into another
 * one, with or without its subfolders.
 */
namespace SQLTree.Utilities
{
	public interface ISettings
	{
		string Name { get; }

		string GetSetting(string sName);
		string GetSetting(string sName, string sDefault);
		string[] GetSettingNames();
		void SetSetting(string sName, string value);
		
		ISettings this[string name] { get; }
		ISettings this[int index] { get; }

		int Count { get; }
		void Remove(string name);
		void RemoveFolder(string name);

		void CopyTo(ISettings settings, bool recursive);
	}
}
