/*
 * Keeps an ordered list of VariableInstance objects alongside a name-to-item dictionary, so that
 * each name appears at most once, and reports changes through the IBindingList ListChanged event
 * for data-bound controls. Add, Insert, the indexers, Remove and Clear keep both stores in step
 * and attach or detach per-item handlers, so an item edited in place still raises ItemChanged at
 * its current position. The name handlers re-key the dictionary when an item is renamed.
 * ReadFromString and WriteToString turn the contents into tab-separated lines and back, and Clone
 * builds a separate copy.
 */
using System;
namespace SQLTree.Main.Actions {
    using System.Collections.Generic;
    using System.ComponentModel;
    using SQLTree;

    public class VariableInstanceCollection : IList<VariableInstance>, IBindingList, ICloneable {
        private List<VariableInstance> mList = new List<VariableInstance>();
        /// <summary>
        /// Holds the same items as mList, keyed by their current Name; every mutating member below
        /// updates both stores together.
        /// </summary>
        private Dictionary<string, VariableInstance> mIndices = new Dictionary<string, VariableInstance>();

        public int IndexOf(VariableInstance item) {
            return mList.IndexOf(item);
        }

        /// <summary>
        /// The duplicate check runs before anything changes, and mList.Insert runs before
        /// mIndices.Add, so an out-of-range index throws while the dictionary is still untouched.
        /// The event reports the requested index, which after insertion is the item's position.
        /// </summary>
        public void Insert(int index, VariableInstance item) {
            if (mIndices.ContainsKey(item.Name)) {
                throw new Exception("Duplicate Names not allowed");
            }
            mList.Insert(index, item);

            mIndices.Add(item.Name, item);
            AddHandlers(item);
            if (ListChanged != null) {
                ListChanged(this,
                  new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            }
        }
        /// <summary>
        /// Raised before an item's name changes; throwing here reports that another item already
        /// uses the new name. Renaming to the same name returns early, since that key would
        /// otherwise match the item itself.
        /// </summary>
        private void item_PreNameChanged(Object sender, VariableValueChangedEventArgs<string> e)
        {
            if (e.NewValue == e.OldValue)
                return;

            if (mIndices.ContainsKey(e.NewValue)) {
                throw new Exception("Duplicate Names not allowed");
            }
        }

        /// <summary>
        /// Runs after a rename, when the item must still be stored under its old name; it is then
        /// re-keyed, e.g. "x" renamed to "y" removes key "x" and adds "y" for the same item.
        /// ItemChanged is raised at the item's position, found by a linear IndexOf.
        /// </summary>
        private void item_NameChanged(Object sender, VariableValueChangedEventArgs<string> e) {
            if (mIndices[e.OldValue] != e.Item) {
                throw new Exception("??? Somthing went really wrong here ???");
            }
            mIndices.Remove(e.OldValue);
            mIndices.Add(e.NewValue, e.Item);

            FireContentChanged(IndexOf(e.Item));
        }
        private void item_CommentChanged(Object sender, VariableValueChangedEventArgs<string> e) {
            FireContentChanged(IndexOf(e.Item));
        }
        private void item_ValueChanged(Object sender, VariableValueChangedEventArgs<object> e) {
            FireContentChanged(IndexOf(e.Item));
        }
        private void item_TypeChanged(Object sender, VariableValueChangedEventArgs<Type> e) {
            FireContentChanged(IndexOf(e.Item));
        }
        /// <summary>
        /// Shared by the per-item handlers and the int indexer setter; ItemChanged lets bound
        /// controls refresh one row instead of the whole list.
        /// </summary>
        private void FireContentChanged(int index) {
            if (ListChanged != null) {
                ListChanged(this,
                  new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }
        /// <summary>
        /// Goes through Remove so the dictionary, handlers and ItemDeleted event are handled in one
        /// place.
        /// </summary>
        public void RemoveAt(int index) {
            Remove(mList[index]);
        }

        public VariableInstance this[int index] {
            get {
                return mList[index];
            }
            // Replacing an item with one of the same name is allowed; any other name already in
            // use throws before either store is touched. The old item's handlers are removed so
            // its later edits no longer reach this collection, and bound controls get ItemChanged
            // rather than a delete and an add.
            set {
                VariableInstance oldItem = mList[index];
                if (value.Name != oldItem.Name && mIndices.ContainsKey(value.Name)) {
                    throw new Exception("Duplicate Names not allowed");
                }
                mIndices.Remove(oldItem.Name);
                RemoveHandlers(oldItem);
                mList[index] = value;
                mIndices.Add(value.Name, value);
                AddHandlers(value);

                FireContentChanged(index);
            }
        }
        /// <summary>
        /// The getter returns null for an unknown name, while the setter reads mIndices[name]
        /// directly and so throws KeyNotFoundException when the name is absent. The setter replaces
        /// the item at that name's position through the int indexer, which applies its own
        /// duplicate check.
        /// </summary>
        public VariableInstance this[string name] {
            get {
                if (mIndices.ContainsKey(name)) {
                    return mIndices[name];
                } else {
                    return null;
                }
            }
            set {
                int index = IndexOf(mIndices[name]);
                this[index] = value;
            }
        }

        /// <summary>
        /// Same rules as Insert but appends, so the ItemAdded index is the new last position, Count
        /// - 1.
        /// </summary>
        public void Add(VariableInstance item) {
            if (mIndices.ContainsKey(item.Name)) {
                throw new Exception("Duplicate Names not allowed");
            }
            mList.Add(item);

            mIndices.Add(item.Name, item);
            AddHandlers(item);
            if (ListChanged != null) {
                ListChanged(this,
                  new ListChangedEventArgs(ListChangedType.ItemAdded, mList.Count-1));
            }
        }
        /// <summary>
        /// Handlers are detached before the stores are emptied so the removed items stop raising
        /// events here; one Reset event replaces per-item deletions.
        /// </summary>
        public void Clear() {
            foreach (VariableInstance item in mList) {
                RemoveHandlers(item);
            }
            mList.Clear();
            mIndices.Clear();
            if (ListChanged != null) {
                ListChanged(this,
                  new ListChangedEventArgs(ListChangedType.Reset, -1)); // index == -1 == UnknownItem
            }
        }
        public bool Contains(VariableInstance item) {
            return mList.Contains(item);
        }
        public void CopyTo(VariableInstance[] array, int arrayIndex) {
            mList.CopyTo(array, arrayIndex);
        }
        public int Count {
            get { return mList.Count; }
        }
        public bool IsReadOnly {
            get { return false; }
        }

        /// <summary>
        /// With subscribers present, the index is read before removal because ItemDeleted must
        /// report where the item was; an item not in the list returns false and changes nothing.
        /// Without subscribers the same store and handler updates run without computing an index.
        /// </summary>
        public bool Remove(VariableInstance item) {
            if (ListChanged != null) {
                int index = IndexOf(item);
                if (!mList.Remove(item))
                    return false;
                mIndices.Remove(item.Name);
                RemoveHandlers(item);
                ListChangedEventArgs e = new ListChangedEventArgs(ListChangedType.ItemDeleted, index);
                ListChanged(this, e);
                return true;
            }

            bool result = mList.Remove(item);
            if (result)
                mIndices.Remove(item.Name);
            RemoveHandlers(item);
            return result;

        }
        public IEnumerator<VariableInstance> GetEnumerator() {
            return mList.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return mList.GetEnumerator();
        }

        #region IBindingList Members

        /// <summary>
        /// Raised by Add, Insert, Remove, Clear, the int indexer setter and item edits;
        /// ReadFromString replaces the contents without raising it.
        /// </summary>
        public event ListChangedEventHandler ListChanged;
        bool IBindingList.AllowEdit {
            get { return true; }
        }
        bool IBindingList.AllowNew {
            get { return true; }
        }
        bool IBindingList.AllowRemove {
            get { return true; }
        }

        void IBindingList.AddIndex(PropertyDescriptor property) {
            throw new NotImplementedException();
        }
        /// <summary>
        /// The blank-named item goes through Add, so a second call while an earlier blank-named
        /// item is still present fails the duplicate-name check and throws.
        /// </summary>
        object IBindingList.AddNew() {
            VariableInstance item = new VariableInstance();
            item.Name = "";
            Add(item);
            return item;
        }

        bool IBindingList.SupportsChangeNotification {
            get { return true; }
        }
        bool IBindingList.SupportsSearching {
            get { return false; }
        }
        bool IBindingList.SupportsSorting {
            get { return false; }
        }
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) {
            throw new NotImplementedException();
        }
        int IBindingList.Find(PropertyDescriptor property, object key) {
            throw new NotImplementedException();
        }
        bool IBindingList.IsSorted {
            get { return false; }
        }
        void IBindingList.RemoveIndex(PropertyDescriptor property) {
            throw new NotImplementedException();
        }
        void IBindingList.RemoveSort() {
            throw new NotImplementedException();
        }
        ListSortDirection IBindingList.SortDirection {
            get { throw new NotImplementedException(); }
        }
        PropertyDescriptor IBindingList.SortProperty {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region IList Members

        /// <summary>
        /// Returns Count - 1 because Add appends, which is where the new item landed.
        /// </summary>
        int System.Collections.IList.Add(object value) {
            Add((VariableInstance)value);
            return mList.Count - 1;
        }
        void System.Collections.IList.Insert(int index, object value) {
            Insert(index, (VariableInstance)value);
        }
        bool System.Collections.IList.Contains(object value) {
            return Contains((VariableInstance)value);
        }
        int System.Collections.IList.IndexOf(object value) {
            return IndexOf((VariableInstance)value);
        }
        bool System.Collections.IList.IsFixedSize {
            get { return false; }
        }
        void System.Collections.IList.Remove(object value) {
            Remove((VariableInstance)value);
        }
        object System.Collections.IList.this[int index] {
            get {
                return mList[index];
            }
            set {
                this[index] = (VariableInstance)value;
            }
        }

        #endregion
        #region ICollection Members

        public void CopyTo(Array array, int index) {
            throw new NotImplementedException();
        }
        public bool IsSynchronized {
            get { throw new NotImplementedException(); }
        }
        /// <summary>
        /// Exposes the inner list as the lock object.
        /// </summary>
        public object SyncRoot {
            get { return mList; }
        }

        #endregion

        /// <summary>
        /// Each item is cloned and passed through Add, so the copy gets its own dictionary and item
        /// handlers; subscribers to this collection's ListChanged are not carried over.
        /// </summary>
        public VariableInstanceCollection Clone() {
            VariableInstanceCollection result = new VariableInstanceCollection();
            for (int i = 0; i < mList.Count; ++i) {
                result.Add(mList[i].Clone());
            }
            return result;
        }
        object ICloneable.Clone() {
            return Clone();
        }

        /// <summary>
        /// Replaces the contents without raising ListChanged, so bound controls are not told of the
        /// new items. Each newline-separated line is split on tabs into name, type, value and
        /// comment; lines with fewer than four fields, such as an empty last line, are skipped, and
        /// fields beyond the fourth are ignored. A repeated name makes Dictionary.Add throw,
        /// leaving the items read so far in place.
        /// </summary>
        public void ReadFromString(string str) {
            foreach (VariableInstance item in mList) {
                RemoveHandlers(item);
            }
            mList.Clear();
            mIndices.Clear();
            foreach (string line in str.Split('\n')) {
                string[] parts = line.Split('\t');
                if (parts.Length >= 4) {
                    VariableInstance item = new VariableInstance(parts[0], parts[1], parts[2], parts[3]);
                    mList.Add(item);
                    mIndices.Add(item.Name, item);
                    AddHandlers(item);
                }
            }
        }

        /// <summary>
        /// Writes one line per item in list order as name, type string, value string and comment
        /// joined by tabs, with lines joined by "\n" and no trailing newline, the layout
        /// ReadFromString reads; an empty collection gives an empty string.
        /// </summary>
        public string WriteToString() {
            string[] lines = new string[mList.Count];
            for (int i = 0; i < mList.Count; ++i) {
                VariableInstance item = mList[i];
                lines[i] = string.Join("\t", new string[] { item.Name, item.TypeString, item.ValueString, item.Comment });
            }
            return string.Join("\n", lines);
        }

        /// <summary>
        /// Called once for each item as it enters the collection, so its edits and renames reach
        /// the handlers above.
        /// </summary>
        private void AddHandlers(VariableInstance item) {
            item.PreNameChanged += new EventHandler<VariableValueChangedEventArgs<string>>(item_PreNameChanged);
            item.NameChanged += new EventHandler<VariableValueChangedEventArgs<string>>(item_NameChanged);
            item.TypeChanged += new EventHandler<VariableValueChangedEventArgs<System.Type>>(item_TypeChanged);
            item.ValueChanged += new EventHandler<VariableValueChangedEventArgs<object>>(item_ValueChanged);
            item.CommentChanged += new EventHandler<VariableValueChangedEventArgs<string>>(item_CommentChanged);
        }
        /// <summary>
        /// Unsubscribing with new delegate instances works because delegate removal matches on
        /// target and method, not on the delegate object.
        /// </summary>
        private void RemoveHandlers(VariableInstance item) {
            item.PreNameChanged -= new EventHandler<VariableValueChangedEventArgs<string>>(item_PreNameChanged);
            item.NameChanged -= new EventHandler<VariableValueChangedEventArgs<string>>(item_NameChanged);
            item.TypeChanged -= new EventHandler<VariableValueChangedEventArgs<System.Type>>(item_TypeChanged);
            item.ValueChanged -= new EventHandler<VariableValueChangedEventArgs<object>>(item_ValueChanged);
            item.CommentChanged -= new EventHandler<VariableValueChangedEventArgs<string>>(item_CommentChanged);
        }
    }
}
