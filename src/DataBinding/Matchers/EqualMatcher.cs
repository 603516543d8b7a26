/*
 * Matches when both values are non-null and equal by Equals; a value type is never null here.
 */
namespace DataBinding.Matchers
{
    public class EqualMatcher<T> : IMatcher<T>
    {
        public bool IsMatch(T value, T searchValue)
        {
            if (value == null || searchValue == null)
                return false;

            return value.Equals(searchValue);
        }
    }
}
