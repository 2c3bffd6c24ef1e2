using System.Runtime.CompilerServices;
using System.Threading;
using System.Web;
using Zendedex.ihawu.Business.Authentication;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// The default authentication: the user set for the current (worker) thread, else the user of
	/// the web request's forms authentication ticket.
	/// </summary>
	public class ThreadContextAuthenticationProvider : IAuthenticationProvider
	{
		private static ConditionalWeakTable<Thread, string> _threadUsers = new ConditionalWeakTable<Thread, string>();

		public void SetThreadAuthentication(Thread thread, User user)
		{
			_threadUsers.Remove(thread);
			_threadUsers.Add(thread, new AuthenticationTokenParser().Create(user.UserName, user.OrganizationId, user.DomainId));
		}

		public virtual string GetAuthenticatedUserName()
		{
			string userName;
			if (_threadUsers.TryGetValue(Thread.CurrentThread, out userName))
				return userName;
			HttpContext context = HttpContext.Current;
			if (context != null && context.User != null && context.User.Identity.IsAuthenticated)
				return context.User.Identity.Name;
			return null;
		}

		public virtual bool IsAuthenticated()
		{
			return GetAuthenticatedUserName() != null;
		}
	}
}
