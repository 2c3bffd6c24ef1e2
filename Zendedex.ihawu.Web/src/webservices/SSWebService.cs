/*
 * Provides a SOAP web service with three web methods: Authenticate exchanges a username and
 * password for a token, and GetSecret and SearchSecrets take that token and return either data or
 * an Errors array. Each token method first calls ValidateToken, which returns null when the token
 * is usable and a message otherwise. GetSecret copies one secret's field names and values into the
 * response model, and SearchSecrets copies the name and type name of each search hit. Within this
 * namespace the unqualified Secret is the web-service model type, so the business type is written
 * with its full namespace.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;

using Zendedex.Foundation;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.webservices
{
	[WebService(Namespace="urn:vaultservice.example", Name="SSWebService", Description="Webservice for standard integration.")]
	public class SSWebService : WebServiceBase
	{
		private System.ComponentModel.IContainer components = null;
		public SSWebService()
		{
			//CODEGEN: This call is required by the ASP.NET Web Services Designer
			InitializeComponent();
		}

		[WebMethod]
		public AuthenticateResult Authenticate(string username, string password)
		{
			AuthenticateResult result = new AuthenticateResult();
			
			// The configuration switch is checked before any credentials are examined, so while
			// the service is disabled no one is authenticated.
			if (!Configuration.Instance.AllowToolbarWebService)
			{
				result.Errors = new string[]{"Toolbar webservice disabled. Please contact your Secret Server administrator."};
				return result;
			}

			AuthenticationResult authResult = WebServiceAuthenticationProvider.Authenticate(username, password);
            
			if (!authResult.Authenticated)
			{
                result.Errors = new string[] { "Login failed." };
                return result;
			}
            
			// A token is issued only after successful authentication; the failure path above
			// returns without one.
			result.Token = GetValidToken(username, password);

		    if (authResult.Authenticated)
		    {
		        WebPasswordFixer.FixMyWebPasswords();
		    }

			return result;
		}
        
		[WebMethod]
		public GetSecretResult GetSecret(string token, int secretId)
		{
			GetSecretResult result = new GetSecretResult();
			string errorMessage = ValidateToken(token);

			if (errorMessage != null)
			{
				result.Errors = new string[]{errorMessage};
				return result;
			}
            
            // If access is denied, the result holds only an error and its Secret stays unset.
            if (!Zendedex.ihawu.Business.Secret.MayLoad(secretId))
            {
                result.Errors = new string[] { "Access denied." };
                return result;
            }

            Zendedex.ihawu.Business.Secret tempSecret = Zendedex.ihawu.Business.Secret.Load(secretId);
            
            DataTable dt = tempSecret.SecretItems;

            int dataRowCount = dt.Rows.Count;

            result.Secret = new Secret();
            result.Secret.Fields = new Field[dataRowCount];

            // There is one Field per SecretItems row, in row order; Convert.ToString turns a
            // DBNull value into an empty string, and a secret with no rows yields an empty Fields
            // array.
            for (int i=0; i < dataRowCount; i++)
            {
                DataRow rw = dt.Rows[i];

                result.Secret.Fields[i] = new Field();
                result.Secret.Fields[i].Name = Convert.ToString(rw["SecretFieldName"]);
                result.Secret.Fields[i].Value = Convert.ToString(rw["ItemValue"]);
            }

			return result;
		}
        
		[WebMethod]
		public SearchSecretsResult SearchSecrets(string token, string searchTerm)
		{
			SearchSecretsResult result = new SearchSecretsResult();
			string errorMessage = ValidateToken(token);

			if (errorMessage != null)
			{
				result.Errors = new string[] {errorMessage};
				// On a token error SecretSummaries is an empty array, not null, whereas GetSecret
				// leaves Secret unset on its errors.
				result.SecretSummaries = new SecretSummary[0];
				return result;
			}
            
            ArrayList secrets = Searcher.Search(searchTerm, SearcherActive.NotUsed, -1,-1);

            int secretCount = secrets.Count;

            result.SecretSummaries = new SecretSummary[secretCount];

            for (int i = 0; i < secretCount; i++)
            {
                // Each search hit is cast to the business Secret, and only its name and type name
                // are returned, with no field values.
                Zendedex.ihawu.Business.Secret tempSecret = (Zendedex.ihawu.Business.Secret) secrets[i];

                SecretSummary tempSecretSummary = new SecretSummary();
                tempSecretSummary.SecretName = tempSecret.SecretName;
                tempSecretSummary.SecretTypeName = tempSecret.SecretTypeName;

                result.SecretSummaries[i] = tempSecretSummary;
            }

			return result;
		}


		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		
		#endregion

	}
}
