using System;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Values that stand for "no value" in value types.
	/// </summary>
	public class Nulls
	{
		public static readonly int Numeric = -1;
		public static readonly DateTime Date = DateTime.MinValue;

		private Nulls()
		{
		}

		/// <summary>The value for a database parameter: null (DBNull) for the "no id" sentinel.</summary>
		public static object ToDb(int value)
		{
			return value == Numeric ? null : (object)value;
		}
	}
}
