namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Checks a login: the user must exist, be enabled and not be locked out by too many failed
	/// logins (Configuration.MaxLoginFailures); the password is checked by the LoginProvider.
	/// </summary>
	public class Authenticator
	{
		private LoginProvider _provider;

		public Authenticator(LoginProvider provider)
		{
			_provider = provider;
		}

		/// <summary>A local account of the organisation with this code (the first one when the code is empty).</summary>
		public AuthenticationStatus Authenticate(string userName, string password, string organizationCode)
		{
			return Authenticate(User.Load(userName, organizationCode), password);
		}

		/// <summary>A directory account of the first organisation, or a local one when domainId is -1.</summary>
		public AuthenticationStatus Authenticate(string userName, string password, int domainId)
		{
			return Authenticate(User.Load(userName, Organization.FirstOrganizationId, domainId), password);
		}

		private AuthenticationStatus Authenticate(User user, string password)
		{
			if (user == null)
				return new AuthenticationStatus(false, AuthenticationStatus.LoginFailed);
			if (!user.Enabled)
				return new AuthenticationStatus(false, AuthenticationStatus.AccountDisabled);
			int maxLoginFailures = Configuration.Get(user.OrganizationId).MaxLoginFailures;
			if (maxLoginFailures > 0 && user.LoginFailures >= maxLoginFailures)
				return new AuthenticationStatus(false, AuthenticationStatus.AccountLocked);
			if (!_provider.Authenticate(user, password))
			{
				user.SetLoginFailures(user.LoginFailures + 1);
				return new AuthenticationStatus(false, AuthenticationStatus.LoginFailed);
			}
			user.SetLoginFailures(0);
			return new AuthenticationStatus(true, null);
		}
	}
}
