using System;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// The PIN of a two-factor login: six random digits, mailed to the user.
	/// </summary>
	public class PinCodeProvider
	{
		public string GeneratePin()
		{
			byte[] bytes = Upgrader.GetRandomBytes(4);
			return (BitConverter.ToUInt32(bytes, 0) % 1000000).ToString("000000");
		}

		public void SendEmail(IUser user, string pinCode)
		{
			new Emailer().Send(((User)user).EmailAddress, "Your login PIN", "Your PIN to log in is " + pinCode + ".");
		}
	}
}
