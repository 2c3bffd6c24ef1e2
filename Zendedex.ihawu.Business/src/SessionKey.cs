using System;
using System.Web;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Cookies of the login: the session key (the same as the user's while this browser holds the
	/// newest login) and the domain last used to log in.
	/// </summary>
	public class SessionKey
	{
		private const string SessionKeyCookie = "ZendedexSessionKey";
		private const string DomainNameCookie = "ZendedexDomain";

		private SessionKey()
		{
		}

		private static string Get(string name)
		{
			HttpCookie cookie = HttpContext.Current.Request.Cookies[name];
			return cookie != null ? cookie.Value : null;
		}

		private static void Set(string name, string value, DateTime expires)
		{
			HttpCookie cookie = new HttpCookie(name, value);
			cookie.HttpOnly = true;
			cookie.Expires = expires;
			HttpContext.Current.Response.Cookies.Set(cookie);
		}

		public static string GetCookie()
		{
			return Get(SessionKeyCookie);
		}

		internal static void SetCookie(string sessionKey)
		{
			Set(SessionKeyCookie, sessionKey, DateTime.Now.AddYears(1));
		}

		public static string GetDomainNameCookie()
		{
			return Get(DomainNameCookie);
		}

		public static void SetDomainNameCookie(string domainName)
		{
			Set(DomainNameCookie, domainName, DateTime.Now.AddYears(1));
		}
	}
}
