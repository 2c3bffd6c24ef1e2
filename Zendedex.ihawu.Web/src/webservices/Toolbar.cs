/*
 * SOAP web service for a browser toolbar. Authenticate checks credentials and returns an encrypted
 * token holding the creation time, username, password and a GUID. GetWebPassword decrypts that
 * token, re-authenticates its credentials, checks its age, then returns the username and password
 * of each web password secret found for a URL. Failures go into the result's Errors array rather
 * than being thrown, and both methods refuse work while AllowToolbarWebService is off.
 */
namespace Zendedex.ihawu.Web.webservices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Web;
    using System.Web.Services;
    using System.Text.RegularExpressions;
    using Zendedex.ihawu.Business;

    public class WebServiceBase : WebService
    {
        /// <summary>
        /// Joins the token fields; Regex.Split uses it as a pattern, and without RegexOptions it
        /// matches literally.
        /// </summary>
        private const string delimiter = "!@###";

        public WebServiceBase()
        {
            // A call runs as the user its token (or Authenticate) names, for this request only.
            ServiceLocator.SetRequestAuthentication(new WebServiceAuthenticationProvider());
        }

        /// <summary>
        /// Returns null when the token is usable and an error message otherwise. Any exception from
        /// decrypting, splitting, authenticating or parsing, such as a token with too few fields,
        /// becomes "Bad token.".
        /// </summary>
        protected string ValidateToken(string encryptedToken)
        {
            try
            {
                // Make sure the toolbar webservice is enabled.
                if (!Configuration.Instance.AllowToolbarWebService)
                {
                    return "Toolbar webservice disabled. Please contact your Secret Server administrator.";
                }

                string token = EncryptionConfiguration.Decrypt(encryptedToken, false);
                string[] unencryptedParts = SplitUnencryptedToken(token);
                string username = unencryptedParts[1];
                string password = unencryptedParts[2];

                // The credentials are checked again on every call, so a token stops working once
                // they no longer authenticate, even before it expires.
                bool isLoggedIn = WebServiceAuthenticationProvider.Authenticate(username, password).Authenticated;

                if (isLoggedIn)
                {
                    // Parsed with the current culture, matching the format DateTime.Now.ToString()
                    // wrote in GetValidToken.
                    DateTime createTime = DateTime.Parse(unencryptedParts[0]);
                    if (this.HasExpired(createTime))
                    {
                        return "Expired token.";
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return "Bad token.";
                }
            }
            catch (Exception)
            {
                return "Bad token.";
            }
        }

        /// <summary>
        /// An AllowRememberMeMinutes of 0 means tokens never expire. With 30, a token created at
        /// 10:00 counts as expired from just after 10:30.
        /// </summary>
        private bool HasExpired(DateTime time)
        {
            int expiredIfOlderThanMinutes = Configuration.Instance.AllowRememberMeMinutes;
            bool alwaysValid = (expiredIfOlderThanMinutes == 0);

            if (alwaysValid)
            {
                return false;
            }
            return (time.AddMinutes(expiredIfOlderThanMinutes).CompareTo(DateTime.Now) < 0);
        }

        protected string GetValidToken(string username, string password)
        {
            // Field order is time, username, password, GUID, matching the indexes ValidateToken
            // reads; the GUID makes tokens created within the same second differ.
            string unencryptedToken = DateTime.Now.ToString() + delimiter + username + delimiter + password
                + delimiter + Guid.NewGuid();
            return EncryptionConfiguration.Encrypt(unencryptedToken, false);
        }

        private string[] SplitUnencryptedToken(string token)
        {
            return Regex.Split(token, delimiter);
        }
    }

    [WebService(Namespace = "urn:vault-toolbar.example", Name = "Toolbar",
         Description = "Webservice for web browser toolbar integration.")]
    public class Toolbar : WebServiceBase
    {        
        private System.ComponentModel.IContainer components = null;

        public Toolbar()
        {
            InitializeComponent();
        }

        [WebMethod]
        public AuthenticateResult Authenticate(string username, string password)
        {
            AuthenticateResult result = new AuthenticateResult();

            //Make sure the toolbar webservice is enabled.
            if (!Configuration.Instance.AllowToolbarWebService)
            {
                result.Errors = new string[] { "Toolbar webservice disabled. Please contact your Secret Server administrator." };
                return result;
            }

            bool isValid = WebServiceAuthenticationProvider.Authenticate(username, password).Authenticated;

            if (!isValid)
            {
                result.Errors = new string[] { "Login failed." };
                return result;
            }

            result.Token = this.GetValidToken(username, password);

            // WebPasswordFixer.FixMyWebPasswords runs only after a successful login, once the
            // token exists.
            if (isValid)
            {
                WebPasswordFixer.FixMyWebPasswords();
            }

            return result;
        }

        [WebMethod]
        public GetWebPasswordResult GetWebPassword(string token, string url)
        {
            GetWebPasswordResult result = new GetWebPasswordResult();

            // A non-null value is an error message and ends the call with no passwords.
            string errorMessage = base.ValidateToken(token);

            if (errorMessage != null)
            {
                result.Errors = new string[] { errorMessage };
                return result;
            }

            ArrayList list = Searcher.SearchWebPasswordForUrl(url);
            int listLength = list.Count;
            // The array is sized to the search hits, so no hits gives an empty array rather than
            // null.
            result.WebPasswords = new WebPassword[listLength];

            for (int i = 0; i < listLength; i++)
            {
                Business.Secret secret = (Business.Secret)list[i];

                WebPassword item = new WebPassword();
                // Relies on each secret's item rows holding the username at index 1 and the
                // password at index 2; Convert.ToString turns a DBNull value into an empty string.
                item.Username = Convert.ToString(secret.SecretItems.Rows[1]["ItemValue"]);
                item.Password = Convert.ToString(secret.SecretItems.Rows[2]["ItemValue"]);

                result.WebPasswords[i] = item;
            }

            return result;
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Releases the designer container only if one was created; here it stays null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
