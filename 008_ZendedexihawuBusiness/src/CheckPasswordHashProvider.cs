using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class CheckPasswordHashProvider
	{
		public CheckPasswordHashProvider()
		{
		}

		public bool CheckPassword(User user, string password)
		{
			throw new NotImplementedException();
		}
	}
}
