/*
 * Returns whole seconds since the Unix epoch, measured from local DateTime.Now and truncated.
 */
using System;

namespace LanvaTia.Util
{
	public static class DateTimeExtension
	{
		private static DateTime EpochTime = new DateTime(1970, 1, 1);

		public static Int64 TimeSinceEpoch()
		{
			TimeSpan difference = DateTime.Now - EpochTime;
			return (Int64)difference.TotalSeconds;
		}
	}
}
