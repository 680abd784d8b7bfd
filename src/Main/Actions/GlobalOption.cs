/*
 * Describes a typed setting with a category, name, optional description, default, list of allowed
 * choices and extra attributes, and announces each change of its value. The abstract base stores
 * everything as object, while the nested Typed<T> subclass fixes the Type and offers a strongly
 * typed Value over the same storage. Setting Value through either class ends in the base setter,
 * which raises ValueChanged with the old and new values. PossibleValue and its Typed<T> pair a
 * display name with a choice value in the same object-backed way.
 */
using System;

namespace SQLTree.Main.Actions
{
    public abstract class GlobalOption
    {
        /// <summary>
        /// Carries the values before and after a change; both are object so one type serves every
        /// option.
        /// </summary>
        public class ValueChangedEventArgs : EventArgs
        {
            private object mOldValue;
            private object mNewValue;

            public ValueChangedEventArgs(object oldValue, object newValue)
            {
                this.mOldValue = oldValue;
                this.mNewValue = newValue;
            }

            public object OldValue
            {
                get { return mOldValue; }
            }
            public object NewValue
            {
                get { return mNewValue; }
            }

        }
        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// A named entry in an option's list of choices; abstract, so instances come from
        /// PossibleValue.Typed&lt;T&gt;.
        /// </summary>
        public abstract class PossibleValue
        {
            private string msName;
            private object mValue;

            protected PossibleValue(string name, object value)
            {
                msName = name;
                mValue = value;
            }

            public string Name
            {
                get { return msName; }
            }

            public object Value
            {
                get { return mValue; }
            }

            public class Typed<T> : PossibleValue
            {
                public Typed(string name, T value)
                    : base(name, value)
                {
                }

                /// <summary>
                /// Hides the base Value with a cast of the stored object; the constructor only
                /// accepts a T, so the stored object is always a T or null.
                /// </summary>
                new public T Value
                {
                    get { return (T)base.Value; }
                }
            }
        }

        private string msCategory;
        private string msName;
        private string msDescription;
        private object mValue;
        private object mDefaultValue;
        /// <summary>
        /// Null when the option offers no fixed choices; several Typed constructors pass null here.
        /// </summary>
        private PossibleValue[] mPossibleValues;
        private Attribute[] mCustomAttributes;

        /// <summary>
        /// Supplied by Typed&lt;T&gt; as typeof(T), so callers can learn the option's type without
        /// knowing T.
        /// </summary>
        public abstract Type Type
        {
            get;
        }

        protected GlobalOption(string category, string name, string description, object defaultValue,
            PossibleValue[] possibleValues, Attribute[] customAttributes)
        {
            msCategory = category;
            msName = name;
            msDescription = description;
            mValue = mDefaultValue;
            mDefaultValue = defaultValue;
            mPossibleValues = possibleValues;
            mCustomAttributes = customAttributes;
        }

        /// <summary>
        /// Each constructor forwards to the base, passing null for the pieces it lacks, and then
        /// stores the default as the starting value; the two without a default start at default(T),
        /// for example 0 for int or null for string.
        /// </summary>
        public class Typed<T>:GlobalOption
        {
            public Typed(string category, string name)
                : base(category,name,null,null,null,null)
            {
                mValue = default(T);
            }
            public Typed(string category, string name, string description)
                : base(category, name, description, null, null,null)
            {
                mValue = default(T);
            }
            public Typed(string category, string name, T defaultValue)
                : base(category, name, null, defaultValue, null,null)
            {
                mValue = defaultValue;
            }
            public Typed(string category, string name, string description, T defaultValue)
                : base(category, name, description, defaultValue, null,null)
            {
                mValue = defaultValue;
            }

            public Typed(string category, string name, string description, T defaultValue, Attribute[] customAttributes)
                : base(category, name, description, defaultValue, null, customAttributes)
            {
                mValue = defaultValue;
            }
            public Typed(string category, string name, T defaultValue, PossibleValue[] possibleValues)
                : base(category, name, null, defaultValue, possibleValues,null)
            {
                mValue = defaultValue;
            }
            public Typed(string category, string name, string description, T defaultValue, PossibleValue[] possibleValues)
                : base(category, name, description, defaultValue, possibleValues,null)
            {
                mValue = defaultValue;
            }
            public Typed(string category, string name, string description, T defaultValue, PossibleValue[] possibleValues,
            Attribute[] customAttributes)
            : base(category, name, description, defaultValue, possibleValues, customAttributes)
            {
                mValue = defaultValue;
            }

            public override Type Type
            {
                get { return typeof(T); }
            }
            /// <summary>
            /// Reads cast the stored object to T, and writes go through the base setter so
            /// ValueChanged still fires.
            /// </summary>
            new public T Value
            {
                get { return (T)base.Value;}
                set
                {
                    // A null written when T is a value type is replaced by default(T) before
                    // storing.
                    if( value == null && this.Type.IsValueType)
                    {
                        value = default(T);
                    }
                    base.Value = value;
                }
            }
        }

        public object Value
        {
            get { return mValue; }
            set
            {
                // The == on object compares references; when the same stored reference is written
                // again nothing changes and no event is raised.
                if (mValue == value)
                    return;

                object oldValue = mValue;
                mValue = value;
                // The event is raised only after mValue holds the new value, so handlers reading
                // Value see the new one.
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs(oldValue, value));
            }
        }

        public string Category
        {
            get { return msCategory; }
        }

        public string Name
        {
            get { return msName; }
        }

        public string Description
        {
            get { return msDescription; }
        }

        public object DefaultValue
        {
            get { return mDefaultValue; }
        }

        public PossibleValue[] PossibleValues
        {
            get { return mPossibleValues; }
        }

        public Attribute[] CustomAttributes
        {
            get { return mCustomAttributes; }
        }
    }
}
