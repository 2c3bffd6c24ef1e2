using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class PinCodeProvider
	{
		public string GeneratePin()
		{
			throw new NotImplementedException();
		}

		public void SendEmail(IUser user, string pinCode)
		{
			throw new NotImplementedException();
		}
	}
}
