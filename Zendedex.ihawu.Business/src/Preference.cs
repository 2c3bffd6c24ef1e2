namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A yes/no preference a user can set (tbPreference); PreferenceCode is the key of its text.
	/// </summary>
	public class Preference
	{
		public int Id { get; private set; }
		private int PreferenceId { set { Id = value; } }
		public string PreferenceCode { get; private set; }

		public static Preference[] GetAll()
		{
			return Data.Load<Preference>(Data.Query("SELECT * FROM tbPreference ORDER BY PreferenceId"));
		}
	}
}
