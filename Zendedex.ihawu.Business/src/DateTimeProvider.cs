/*
 * Gives the current local date, with its time at midnight.
 */
using System;

namespace Zendedex.ihawu.Business
{
	public class DateTimeProvider
	{
		public DateTime Today
		{
			get { return DateTime.Today; }
		}
	}
}
