namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Checks a password against a user's stored hash (change of password, export).
	/// </summary>
	public class CheckPasswordHashProvider
	{
		public CheckPasswordHashProvider()
		{
		}

		public bool CheckPassword(User user, string password)
		{
			return user.CheckPassword(password);
		}
	}
}
