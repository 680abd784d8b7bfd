/*
 * Holds one named, typed variable value with a comment, raising an event for each change of name,
 * type, value or comment. The type is limited to the entries in AllowedTypes and is matched by its
 * Type.Name, so text such as "Int32" selects int. Values are read and written as text through
 * ValueString, which parses with the shared Xml conversion helper; changing Type re-parses the
 * current text under the new type. Clone gives a copy whose name can no longer be set.
 */
using System;
using System.Xml;
using SQLTree.Utilities;

namespace SQLTree.Main.Actions
{
    public class VariableInstance : ICloneable
    {
        /// <summary>
        /// Public and static, so every instance and GetAllowedTypeStrings read the same array; the
        /// Name values of these types are String, Int32, Double and Guid.
        /// </summary>
        public static Type[] AllowedTypes = {
            typeof(string),
            typeof(int),
            typeof(double),
            typeof(Guid)
        };

        private string msName;
        private object mValue;
        private Type mType;
        private string msComment;
        /// <summary>
        /// When true, any write to Name throws; it is set true only through the five-argument
        /// constructor, which Clone uses.
        /// </summary>
        private bool mbProtectName;


        #region Events
        #region PreNameChanged
        ///	<summary>
        ///	 the name is about to changed event
        ///	</summary>
        public event EventHandler<VariableValueChangedEventArgs<string>> PreNameChanged;
        #endregion
        #region NameChanged
        ///	<summary>
        ///	 the name is changed event
        ///	</summary>
        public event EventHandler<VariableValueChangedEventArgs<string>> NameChanged;
        #endregion
        #region TypeChanged
        ///	<summary>
        ///	 the type is changed event
        ///	</summary>
        public event EventHandler<VariableValueChangedEventArgs<Type>> TypeChanged;
        #endregion
        #region ValueChanged
        ///	<summary>
        ///	 the value is changed event
        ///	</summary>
        public event EventHandler<VariableValueChangedEventArgs<object>> ValueChanged;
        #endregion
        #region CommentChanged
        ///	<summary>
        ///	 the comment is changed event
        ///	</summary>
        public event EventHandler<VariableValueChangedEventArgs<string>> CommentChanged;
        #endregion
        #endregion

        public object Value
        {
            get { return mValue; }
            set
            {
                object oldValue = mValue;

                if (oldValue == value)
                    return;
                                
                mValue = value;

                if( ValueChanged != null )
                    ValueChanged( this, new VariableValueChangedEventArgs<object>( this, oldValue, value ) );
            }
        }
        public string Name
        {
            get { return msName; }
            set
            {
                // The protection check comes before the equality test, so on a protected variable
                // even writing the current name throws.
                if (!mbProtectName)
                {
                    string oldValue = msName;

                    if (oldValue == value)
                        return;

                    // PreNameChanged fires while the old name is still stored, and NameChanged
                    // after the new one is in place, so listeners can act on either side.
                    if (PreNameChanged != null)
                        PreNameChanged(this, new VariableValueChangedEventArgs<string>(this, oldValue, value));

                    msName = value;

                    if (NameChanged != null)
                        NameChanged(this, new VariableValueChangedEventArgs<string>(this, oldValue, value));
                }
                else
                {
                    throw new Exception("Name is read only");
                }
            }
        }
        public Type Type
        {
            get { return mType; }
            set
            {
                Type oldValue = mType;

                if (oldValue == value)
                    return;

                // Saves the value's text before switching type and parses it back under the new
                // one; for example an int 5 becomes the text "5", which is then handed to
                // StringToValue with typeof(string).
                string valString = this.ValueString;
                mType = value;
                ValueString = valString;

                // TypeChanged fires after the value conversion, so any ValueChanged raised by that
                // conversion comes first.
                if (TypeChanged != null)
                    TypeChanged(this, new VariableValueChangedEventArgs<Type>(this, oldValue, value));
            }
        }
        public string TypeString
        {
            get
            {
                if (mType != null)
                    return mType.Name;
                else
                    return null;
            }
            set
            {
                // Names outside AllowedTypes give a null Type.
                this.Type = StringToType(value);
            }
        }
        public string ValueString
        {
            get
            {
                // A null value reads as an empty string rather than null.
                if (mValue == null)
                    return "";
                return mValue.ToString();
            }
            set
            {
                try
                {
                    Value = SQLTree.Utilities.Xml.StringToValue(value, mType, XmlFormat.Normal);
                }
                catch
                {
                    // On a parse failure the current value is kept if it already has the current
                    // type; otherwise the value is reset to whatever StringToValue gives for an
                    // empty string, and a failure there propagates.
                    if (mValue == null || mValue.GetType() != mType)
                    {
                        Value = SQLTree.Utilities.Xml.StringToValue("", mType, XmlFormat.Normal);
                    }

                }
            }
        }
        public string Comment
        {
            get { return msComment; }
            set
            {
                string oldValue = msComment;

                if (oldValue == value)
                    return;

                msComment = value;

                if (CommentChanged != null)
                    CommentChanged(this, new VariableValueChangedEventArgs<string>(this, oldValue, value));
            }
        }

        public VariableInstance()
        {
            msName = null;
            mValue = null;
        }

        public VariableInstance(string name, string typeString, string initialValueString, string comments)
        {
            msName = name;
            mType = StringToType(typeString);
            // The type comes from the type string first, because StringToValue needs it to parse
            // the initial text.
            mValue = SQLTree.Utilities.Xml.StringToValue(initialValueString, mType, XmlFormat.Normal);
            msComment = comments;
            mbProtectName = false;
        }

        public VariableInstance(string name, Type type, object initialValue, string comments)
        :this(name,type,initialValue,comments,false)
        {
        }

        public VariableInstance(string name, Type type, object initialValue, string comments, bool protectName)
        {
            msName = name;
            mType = type;
            mValue = initialValue;
            msComment = comments;
            mbProtectName = protectName;
        }

        /// <summary>
        /// The value object is passed along without conversion, and the copy's name is protected.
        /// </summary>
        public VariableInstance Clone()
        {
            return new VariableInstance(
                msName, mType, mValue, msComment, true);
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        /// <summary>
        /// Case-sensitive linear search by Type.Name; returns null when nothing matches, including
        /// for a null string.
        /// </summary>
        private Type StringToType(string value)
        {
            for (int i = 0; i < AllowedTypes.Length; i++)
            {
                if (AllowedTypes[i].Name == value)
                    return AllowedTypes[i];
            }

            return null;
        }

        /// <summary>
        /// Returns a new array on each call, in AllowedTypes order.
        /// </summary>
        public static string[] GetAllowedTypeStrings()
        {
            string[] retVal = new string[AllowedTypes.Length];

            for (int i = 0; i < retVal.Length; i++)
                retVal[i] = AllowedTypes[i].Name;

            return retVal;
        }
    }
}
