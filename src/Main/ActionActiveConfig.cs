/*
 * Keeps a named snapshot of which actions are active, keyed by each action's Guid, and can push
 * that snapshot back onto a list of actions. Save replaces the snapshot from a list, Apply
 * restores it and records any action it has not seen, and AddAction and RemoveAction keep it in
 * step as actions come and go. SaveToXml writes one element per entry, and ReadFromXml with
 * ReadValueFromXml reads those elements back into the same dictionary, adding to it rather than
 * clearing it first.
 */
using System;
using System.Collections.Generic;
using SQLTree.Main.Actions;
using System.Xml;
using SQLTree.Utilities;

namespace SQLTree.Main
{
    public class ActionActiveConfig
    {
        /// <summary>
        /// Maps action ID to its saved Active flag; every method here reads or changes this one
        /// dictionary.
        /// </summary>
        Dictionary<Guid, bool> mActiveStates = new Dictionary<Guid, bool>();
        string msName;

        public ActionActiveConfig(string name)
        {
            msName = name;
        }

        public void Save(List<IAction>actions)
        {
            // Cleared first so the snapshot holds exactly this list; an ID repeated within the
            // list makes Add throw ArgumentException.
            mActiveStates.Clear();

            for (int i = 0; i < actions.Count; i++)
            {
                mActiveStates.Add(actions[i].ID, actions[i].Active);
            }
        }

        public string Name
        {
            get { return msName; }
        }

        public override string ToString()
        {
            return msName;
        }

        public void Apply(List<IAction> actions)
        {
            for (int i = 0; i < actions.Count; i++)
            {
                // Actions unknown to the snapshot keep their current flag and are recorded, so the
                // snapshot grows to cover them.
                if (mActiveStates.ContainsKey(actions[i].ID))
                {
                    actions[i].Active = mActiveStates[actions[i].ID];
                }
                else
                {
                    mActiveStates.Add(actions[i].ID, actions[i].Active);
                }
            }
        }

        public void SaveToXml(XmlWriter writer)
        {
            foreach (KeyValuePair<Guid, bool> kvp in mActiveStates)
            {
                // The element name is "ID" followed by the Guid text, and its content is the
                // bool's text, "True" or "False"; ReadValueFromXml strips the same prefix.
                writer.WriteStartElement("ID" + kvp.Key.ToString());
                writer.WriteString(kvp.Value.ToString());
                writer.WriteEndElement();
            }
        }

        public void ReadFromXml(XmlReader reader)
        {
            // Expects the reader on this config's own element; the loop ends at the end tag with
            // that name and depth.
            int startDepth = reader.Depth;
            string nodeName = reader.Name;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                         {
                             int localStartDepth = reader.Depth;
                             string localNodeName = reader.Name;
                             ReadValueFromXml(reader);
                             // Given the child's name and depth noted before its value was read,
                             // so the helper can find that child's end tag and the next Read
                             // starts after it.
                             SQLTree.Utilities.Xml.XMLSkipPastEndNode(reader, localNodeName, localStartDepth, true);
                         }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth == startDepth && reader.Name == nodeName)
                            return;
                        break;
                    default:
                        // just skip it, since skipping is already taken care of.
                        break;
                }
            }
        }
        

        public virtual void ReadValueFromXml(XmlReader reader)
        {
           
            string nodeName = reader.Name;

            // Elements without the "ID" prefix are ignored; a malformed Guid makes the Guid
            // constructor throw, and an ID already in the dictionary makes Add throw.
            if (nodeName.StartsWith("ID"))
            {
                string idString = nodeName.Substring("ID".Length);
                bool active = (bool)SQLTree.Utilities.Xml.ReadValue(reader, typeof(bool), XmlFormat.Normal);
                mActiveStates.Add(new Guid(idString), active);
            }   
        }

        public void AddAction(IAction action)
        {
            // Only unknown IDs are added, so a flag already in the snapshot is never overwritten
            // here.
            if (!mActiveStates.ContainsKey(action.ID))
            {
                mActiveStates.Add(action.ID, action.Active);
            }

        }

        public void RemoveAction(IAction action)
        {
            if (mActiveStates.ContainsKey(action.ID))
            {
                mActiveStates.Remove(action.ID);
            }
        }
    }

}
