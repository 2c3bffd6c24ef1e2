namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Tells who the current user is: the name is an authentication token (AuthenticationTokenParser)
	/// or a plain local user name.
	/// </summary>
	public interface IAuthenticationProvider
	{
		string GetAuthenticatedUserName();
		bool IsAuthenticated();
	}
}
