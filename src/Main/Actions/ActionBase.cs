/*
 * Base for actions. It holds an action's ID, name, active flag and transaction flag, and raises
 * DataChanged whenever one of the editable ones really changes. SaveToXml writes these as child
 * elements inside an enclosing element that the caller opens. ReadFromXml walks that element's
 * children and hands each one to the virtual ReadValueFromXml; subclasses such as the code action
 * handle their own elements there and then defer to this one. Compile, Execute and validation do
 * nothing here and are overridden by subclasses.
 */
using System;
using System.Collections.Generic;
using SQLTree.Utilities;
using System.Xml;

namespace SQLTree.Main.Actions
{
    [Serializable]
    public abstract class ActionBase : IAction
    {
        public event EventHandler DataChanged;
        /// <summary>
        /// DataChanged is raised only if something has subscribed; the null check avoids invoking
        /// an empty delegate.
        /// </summary>
        protected void FireDataChanged()
        {
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Every new instance gets a fresh ID, which ReadValueFromXml may replace with a stored
        /// one.
        /// </summary>
        protected Guid mID = Guid.NewGuid();
        protected string msName;
        protected bool mbActive = true;
        protected bool mbEncaseInTransaction = false;
        protected IActionType mActionType;

        public ActionBase(IActionType actionType, string name)
        {
            mActionType = actionType;
            msName = name;
        }

        public Guid ID
        {
            get { return mID; }
        }

        public virtual string Name
        {
            get
            {
                return msName;
            }
            set
            {
                // Assigning the same name again returns early, so DataChanged is not raised when
                // nothing changed. Active and EncaseInTransaction follow the same pattern.
                if (msName == value)
                {
                    return;
                }
                else
                {
                    msName = value;
                    FireDataChanged();
                }
            }
        }

        public virtual bool Active
        {
            get
            {
                return mbActive;
            }
            set
            {
                if (mbActive == value)
                {
                    return;
                }
                else
                {
                    mbActive = value;
                    FireDataChanged();
                }
            }
        }

        public virtual bool TransactionsValid
        {
            get
            {
                return true;
            }
        }

        public virtual bool EncaseInTransaction
        {
            get
            {
                return mbEncaseInTransaction;
            }
            set
            {
                if (mbEncaseInTransaction == value)
                {
                    return;
                }
                else
                {
                    mbEncaseInTransaction = value;
                    FireDataChanged();
                }
            }
        }

        public virtual IActionType ActionType
        {
            get
            {
                return mActionType;
            }
        }

        public virtual void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("ID");
            writer.WriteString(mID.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("Name");
            writer.WriteString(msName);
            writer.WriteEndElement();
            writer.WriteStartElement("Active");
            // Booleans are written with bool.ToString, as True or False.
            writer.WriteString(mbActive.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("EncaseInTransaction");
            writer.WriteString(mbEncaseInTransaction.ToString());
            writer.WriteEndElement();
        }

        public virtual void ReadFromXml(XmlReader reader, bool keepIDs)
        {
            // The depth and name of the element the reader is on mark where this object's XML
            // ends. The loop therefore stops at the matching end tag, not at the end tag of a
            // nested child with another name or depth.
            int parentDepth = reader.Depth;
            string parentName = reader.Name;            
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    int depth = reader.Depth;
                    string name = reader.Name;
                    ReadValueFromXml(reader, keepIDs);
                    // The child's name and depth are captured before ReadValueFromXml moves the
                    // reader, so the skip call afterwards still knows which element it belongs to.
                    Xml.XMLSkipPastEndNode(reader, name, depth, true);
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (reader.Depth == parentDepth && reader.Name == parentName)
                    {
                        break;
                    }
                }
            }
        }

        public virtual void ReadValueFromXml(XmlReader reader, bool keepIDs)
        {
            // The stored ID is taken only when keepIDs is false; when keepIDs is true, the object
            // keeps the ID it got at construction. All fields here are set directly, so loading
            // raises no DataChanged.
            if (reader.Name == "ID" && !keepIDs)
            {
                mID = (Guid)Xml.ReadValue(reader, typeof(Guid), XmlFormat.Normal);
            }
            else if (reader.Name == "Name")
            {
                msName = (string)Xml.ReadValue(reader, typeof(string), XmlFormat.Normal);
            }
            else if (reader.Name == "Active")
            {
                mbActive = (bool)Xml.ReadValue(reader, typeof(bool), XmlFormat.Normal);
            }
            else if (reader.Name == "EncaseInTransaction")
            {
                mbEncaseInTransaction = (bool)Xml.ReadValue(reader, typeof(bool), XmlFormat.Normal);
            }
        }

        public virtual void Compile(ExecutionEngine engine)
        {
        }

        public virtual void Execute(ExecutionEngine engine)
        {
            
        }

        public virtual void ValidateForGenerateExecutable(List<Exception> errors)
        {
            
        }
    }
}
