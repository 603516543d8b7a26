using System;

namespace BSM
{
	/// <summary>
	/// Manage all the different message types.
	/// </summary>
	public enum BsmMessageTypes
	{
		/// <summary>
		/// General is the first member, so it is the default value.
		/// </summary>
		General,
		StartingScheduler,
		StoppingScheduler,
		Refresh,
		JobFinished,
		JobStatusChanged,
		Exception,
		UIException
	}
}
