namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Checks a user's password: a local account against its stored hash, a directory account by
	/// signing in to its domain's directory.
	/// </summary>
	public class LoginProvider
	{
		public LoginProvider()
		{
		}

		public virtual bool Authenticate(User user, string password)
		{
			if (user.DomainId != Nulls.Numeric)
				return Domain.Load(user.DomainId).Authenticate(user.UserName, password);
			return user.CheckPassword(password);
		}
	}
}
