/*
 * Holds a username and a password as two public string fields.
 */
using System;

namespace Zendedex.ihawu.Web.webservices
{
	public class WebPassword
	{
		public String Username;
		public String Password;

		public WebPassword() {}
	}
}
