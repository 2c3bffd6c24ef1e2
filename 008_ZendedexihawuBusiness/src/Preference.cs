using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class Preference
	{
		public int Id { get; set; }

		public string PreferenceCode { get; set; }

		public static Preference[] GetAll()
		{
			throw new NotImplementedException();
		}
	}
}
