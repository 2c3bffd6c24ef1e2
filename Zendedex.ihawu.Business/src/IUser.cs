namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// What the login flow needs of a user.
	/// </summary>
	public interface IUser
	{
		int Id { get; }
		string UserName { get; }
		int OrganizationId { get; }
		int DomainId { get; }
		bool TwoFactor { get; }
		void SetPinCode(string pinCode);
		void SetNewSessionId();
	}
}
