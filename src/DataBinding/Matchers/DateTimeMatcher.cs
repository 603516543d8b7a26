/*
 * Matches two dates only when they are equal, using EqualMatcher.
 */
using System;

namespace DataBinding.Matchers
{
    public class DateTimeMatcher : EqualMatcher<DateTime>
    { }
}
