namespace DataBinding.Matchers
{
    /// <summary>
    /// Decides whether a stored value matches a search value.
    /// </summary>
    public interface IMatcher<T>
    {
        //Must ensure searchValue is less than or equal to value
        bool IsMatch(T value, T searchValue);
    }
}
