namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Whether a login attempt was accepted.
	/// </summary>
	public class AuthenticationResult
	{
		public bool Authenticated { get; protected set; }
	}
}
