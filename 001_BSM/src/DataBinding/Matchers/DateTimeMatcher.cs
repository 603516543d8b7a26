using System;

using DataBinding.Matchers;

namespace DataBinding.Matchers
{
	/// <summary>
	/// Matches DateTime values by equality through the inherited EqualMatcher behaviour.
	/// </summary>
	public class DateTimeMatcher : EqualMatcher<DateTime>
	{
		public DateTimeMatcher()
		{
		}
	}
}
