namespace Zendedex.ihawu.Web.webservices
{
	/// <summary>
	/// Summary description for SecretSummary.
	/// </summary>
	public class SecretSummary
	{
		/// <summary>
		/// Public fields serialize as elements of the web service response; both are null until
		/// set.
		/// </summary>
		public string SecretName;
		public string SecretTypeName;

		/// <summary>
		/// Constructor, demands no args because the webservice requires it.
		/// </summary>
		public SecretSummary()
		{
		}
	}
}
