/*
 * Matches two integers only when they are equal, using EqualMatcher.
 */
namespace DataBinding.Matchers
{
    public class IntMatcher : EqualMatcher<int>
    { }
}
