using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class Authenticator
	{
		public Authenticator(LoginProvider provider)
		{
			throw new NotImplementedException();
		}

		public AuthenticationStatus Authenticate(string userName, string password, string organizationCode)
		{
			throw new NotImplementedException();
		}

		public AuthenticationStatus Authenticate(string userName, string password, int domainId)
		{
			throw new NotImplementedException();
		}
	}
}
