using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class UserType
	{
		public string Description { get; set; }

		public string Code { get; set; }

		public static UserType Load(string userTypeCode)
		{
			throw new NotImplementedException();
		}

		public static UserType[] GetAll()
		{
			throw new NotImplementedException();
		}
	}
}
