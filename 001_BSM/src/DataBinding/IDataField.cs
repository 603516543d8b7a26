using System;

namespace DataBinding
{
	public interface IDataField<T> where T : IComparable
	{
		T Value { get; set; }
		bool IsValid();
		String ToString();
		/// <summary>
		/// Compares this field against a search field for filtering.
		/// </summary>
		bool IsMatch(IDataField<T> searchField);

		event DataFieldChangedEventHandler<T> Changed;
	}
}
