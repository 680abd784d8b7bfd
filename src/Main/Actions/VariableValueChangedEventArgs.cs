/*
 * Event data for a change to one variable: it holds the affected VariableInstance and the old and
 * new values of one property. The type parameter gives the property's type.
 */
using System;

namespace SQLTree.Main.Actions
{
	public class VariableValueChangedEventArgs<T> : EventArgs
	{
		private VariableInstance mItem;
		private T mOldValue;
		private T mNewValue;

		public VariableValueChangedEventArgs(VariableInstance item, T oldValue, T newValue)
		{
			mItem = item;
			mOldValue = oldValue;
			mNewValue = newValue;
		}

		public VariableInstance Item { get { return mItem; } }
		public T OldValue { get { return mOldValue; } }
		public T NewValue { get { return mNewValue; } }
	}
}
