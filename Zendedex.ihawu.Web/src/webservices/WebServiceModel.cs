namespace Zendedex.ihawu.Web.webservices
{
	/// <summary>
	/// Summary description for GetSecretResult.
	/// </summary>
	public class GetSecretResult
	{

		public GetSecretResult()
		{
            Errors = new string[] {};
		}

		public string[] Errors;
        
		public Secret Secret;
	}

    /// <summary>
    /// Summary description for GetWebPasswordResult.
    /// </summary>
    public class GetWebPasswordResult
    {
        public GetWebPasswordResult()
        {
            Errors = new string[] { };
        }

        public string[] Errors;

        public WebPassword[] WebPasswords;
    }


}
