namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Converts an interval between minutes and days, hours and minutes.
	/// </summary>
	public class DayHoursMinutes
	{
		public DayHoursMinutes()
		{
		}

		/// <summary>{days, hours, minutes}, e.g. 1500 gives {1, 1, 0}.</summary>
		public int[] ConvertFromMinutes(int minutes)
		{
			return new int[] { minutes / 1440, minutes % 1440 / 60, minutes % 60 };
		}

		public int ConvertToMinutes(int days, int hours, int minutes)
		{
			return (days * 24 + hours) * 60 + minutes;
		}

		/// <summary>Readable text such as "1 day 1 hour".</summary>
		public string ForDisplay(int days, int hours, int minutes)
		{
			return (Part(days, "day") + Part(hours, "hour") + Part(minutes, "minute")).Trim();
		}

		private static string Part(int value, string unit)
		{
			return value == 0 ? "" : " " + value + " " + unit + (value == 1 ? "" : "s");
		}
	}
}
