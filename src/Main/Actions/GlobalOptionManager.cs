/*
 * Groups global options by category and then by name, so that options declared in several lists
 * under the same category and name act as one setting. Values are loaded from the settings store
 * during construction. SetGlobalOptionValue pushes a new value to every matching option in a group
 * and writes it back under a key built from the category and name.
 */
using System;
using System.Collections.Generic;
using SQLTree.Utilities;

namespace SQLTree.Main.Actions
{
    public class GlobalOptionManager
    {
        /// <summary>
        /// Maps category, then name, to every option registered under that pair, in the order the
        /// options were added.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<GlobalOption>>> mGlobalOptions;
        private ISettings mSettings;

        public GlobalOptionManager(List<GlobalOption>[] globalOptions, ISettings settings)
        {
            mGlobalOptions = new Dictionary<string, Dictionary<string, List<GlobalOption>>>();
            foreach (List<GlobalOption> options in globalOptions)
            {
                AddGlobalOptions(options);
            }
            mSettings = settings;
            LoadValuesFromSettings(settings);
        }

        public GlobalOptionManager(List<GlobalOption> globalOptions, ISettings settings)
        {
            mGlobalOptions = new Dictionary<string, Dictionary<string, List<GlobalOption>>>();
            AddGlobalOptions(globalOptions);
            mSettings = settings;
            LoadValuesFromSettings(settings);
        }

        private void AddGlobalOptions(List<GlobalOption> globalOptions)
        {
            foreach (GlobalOption go in globalOptions)
            {
                // Duplicates are kept: a second option with the same category and name is appended
                // to the existing list rather than replacing it.
                if (mGlobalOptions.ContainsKey(go.Category))
                {
                    Dictionary<string, List<GlobalOption>> category = mGlobalOptions[go.Category];
                    if (category.ContainsKey(go.Name))
                    {
                        category[go.Name].Add(go);
                    }
                    else
                    {
                        List<GlobalOption> relatedOptions = new List<GlobalOption>();
                        relatedOptions.Add(go);
                        category.Add(go.Name, relatedOptions);
                    }
                }
                else
                {
                    Dictionary<string, List<GlobalOption>> newCategory = new Dictionary<string, List<GlobalOption>>();
                    List<GlobalOption> relatedOptions = new List<GlobalOption>();
                    relatedOptions.Add(go);
                    newCategory.Add(go.Name, relatedOptions);
                    mGlobalOptions.Add(go.Category, newCategory);
                }
            }
        }

        public List<GlobalOption> GetMergedGlobalOptions()
        {
            List<GlobalOption> result = new List<GlobalOption>();
            foreach (KeyValuePair<string, Dictionary<string, List<GlobalOption>>> category in mGlobalOptions)
            {
                foreach (KeyValuePair<string, List<GlobalOption>> name in category.Value)
                {
                    // Only the first option of each group is returned, so the order of the input
                    // lists decides which instance stands for the group.
                    result.Add(name.Value[0]);
                }
            }
            return result;
        }

        public void SetGlobalOptionValue(string category, string name, object value)
        {
            // An unknown category or name throws KeyNotFoundException from the dictionary lookup.
            List<GlobalOption> options = mGlobalOptions[category][name];
            foreach (GlobalOption go in options)
            {
                // Only options whose Type is exactly the value's runtime type are updated, not
                // options of a base type; a null value goes only to options of reference type. The
                // setting is written below even when no option matched.
                if ((value != null && go.Type == value.GetType()) || (value == null && !go.Type.IsValueType))
                {
                    // An option that already holds the value is left as it is; the later options in
                    // the group are still updated and the setting is still written.
                    if (object.Equals(go.Value, value))
                    {
                        continue;
                    }
                    else
                    {
                        go.Value = value;
                    }
                }
            }
            mSettings.SetSetting(MakeSettingName(category, name), Xml.ValueToString(value, XmlFormat.Normal));
        }

        private void LoadValuesFromSettings(ISettings settings)
        {
            foreach (KeyValuePair<string, Dictionary<string, List<GlobalOption>>> category in mGlobalOptions)
            {
                foreach (KeyValuePair<string, List<GlobalOption>> name in category.Value)
                {
                    // The null default lets a missing setting be told apart from an empty one;
                    // when the setting is missing, the options keep their current values.
                    string settingValue = settings.GetSetting(MakeSettingName(category.Key, name.Key), null);
                    if (settingValue != null)
                    {
                        foreach (GlobalOption go in name.Value)
                        {
                            // The same string is converted separately for each option's own Type.
                            go.Value = Xml.StringToValue(settingValue, go.Type, XmlFormat.Normal);
                        }
                    }
                }
            }
        }

        private static string MakeSettingName(string category, string name)
        {
            // For category A and name B, the key is A|B.
            return category + "|" + name;
        }
    }
}
