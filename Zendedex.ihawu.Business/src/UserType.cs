namespace Zendedex.ihawu.Business
{
	/// <summary>A kind of user: Code "A" (administrator) or "U" (user), as stored in User.UserType.</summary>
	public class UserType
	{
		public string Description { get; private set; }

		public string Code { get; private set; }

		public static UserType Load(string userTypeCode)
		{
			return Data.LoadOne<UserType>("SELECT * FROM tbUserType WHERE Code = ?", userTypeCode);
		}

		public static UserType[] GetAll()
		{
			return Data.Load<UserType>(Data.Query("SELECT * FROM tbUserType ORDER BY Code"));
		}
	}
}
