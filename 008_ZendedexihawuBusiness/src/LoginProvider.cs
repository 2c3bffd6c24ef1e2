namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Checks a user's password: a local account against its stored hash.
	/// </summary>
	public class LoginProvider
	{
		public LoginProvider()
		{
		}

		public virtual bool Authenticate(User user, string password)
		{
			return user.CheckPassword(password);
		}
	}
}
