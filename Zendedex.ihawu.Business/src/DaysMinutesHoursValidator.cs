using System.Globalization;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Checks the day, hour and minute boxes of an interval: each returns true when the text is
	/// invalid. A blank box is valid (it counts as 0).
	/// </summary>
	public class DaysMinutesHoursValidator
	{
		public static bool DaysValidator(string days)
		{
			// The largest day count whose minutes still fit an int with 23 hours and 59 minutes added.
			return IsInvalid(days, (int.MaxValue - 1439) / 1440);
		}

		public static bool HoursValidator(string hours)
		{
			return IsInvalid(hours, 23);
		}

		public static bool MinutesValidator(string minutes)
		{
			return IsInvalid(minutes, 59);
		}

		private static bool IsInvalid(string text, int maximum)
		{
			int value;
			return text.Length > 0 && !(int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value) && value <= maximum);
		}
	}
}
