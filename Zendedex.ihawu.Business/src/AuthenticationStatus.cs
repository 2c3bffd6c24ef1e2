namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// The outcome of Authenticator.Authenticate, with the resource key of the message for a refusal.
	/// </summary>
	public class AuthenticationStatus : AuthenticationResult
	{
		public const string LoginFailed = "LoginFailed";
		public const string AccountDisabled = "AccountDisabled";
		public const string AccountLocked = "AccountLocked";

		public AuthenticationStatus(bool authenticated, string resourceIdForMessage)
		{
			Authenticated = authenticated;
			ResourceIdForMessage = resourceIdForMessage;
		}

		public string ResourceIdForMessage { get; private set; }
	}
}
