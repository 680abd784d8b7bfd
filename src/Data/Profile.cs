/*
 * Holds a named set of connection settings as parallel key and value arrays; accessors build
 * connections by pairing Keys[i] with Values[i].
 */
namespace SQLTree.Data
{
    public class Profile
    {
        protected string msName;
        protected string[] msKeys;
        protected string[] msValues;

        public Profile(string name, string[] keys, string[] values)
        {
            msName = name;
            msKeys = keys;
            msValues = values;
        }

        public string Name { get { return msName; } }
        public string[] Keys { get { return msKeys; } }
        public string[] Values { get { return msValues; } }
    }
}
