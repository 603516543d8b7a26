using System;

namespace DataBinding
{
	/// <summary>
	/// Carries the new value of a changed field; T must implement IComparable.
	/// </summary>
	public class DataChangedEventArgs<T> : EventArgs where T : IComparable
	{
		private T newValue;
		
		public DataChangedEventArgs(T newValue)
		{
			this.newValue = newValue;
		}
		
		/// <summary>
		/// Read-only, so handlers cannot alter the value raised.
		/// </summary>
		public T NewValue
		{
			get { 
				return newValue; 
			}
		}
	}
}
