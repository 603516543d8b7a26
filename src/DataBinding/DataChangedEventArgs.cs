/*
 * Carries the value a data field holds after a change to its Changed handlers. The value is set
 * once at construction and can only be read afterward.
 */
using System;

namespace DataBinding
{
    public class DataChangedEventArgs<T> : EventArgs where T : IComparable
    {
        #region Data Members

        private T newValue;
        #endregion

        #region Constructors

        public DataChangedEventArgs(T newValue)
        {
            this.newValue = newValue;
        }

        #endregion

        public T NewValue { get { return newValue; } }
    }
}
