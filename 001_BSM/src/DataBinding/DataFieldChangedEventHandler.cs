using System;

namespace DataBinding
{
	/// <summary>
	/// T matches the IComparable constraint of DataChangedEventArgs.
	/// </summary>
	public delegate void DataFieldChangedEventHandler<T>(object sender, DataChangedEventArgs<T> args) where T : IComparable;
}
