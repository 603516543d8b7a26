namespace DataBinding.Matchers
{
	public interface IMatcher<T>
	{
		/// <summary>
		/// Argument order matters: the stored value first, the search value second.
		/// </summary>
		bool IsMatch(T value, T searchValue);
	}
}
