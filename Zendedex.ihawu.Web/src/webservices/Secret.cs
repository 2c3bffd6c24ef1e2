namespace Zendedex.ihawu.Web.webservices
{
	/// <summary>
	/// A secret as the web service returns it: its fields with their values.
	/// </summary>
	public class Secret
	{
		public Field[] Fields;
	}
}
