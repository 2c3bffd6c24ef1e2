/*
 * Tracks web service authentication for a single request by storing the user name and a flag in
 * HttpContext.Items, which last only for that request. Authenticate checks the credentials and, on
 * success, sets both values; IsAuthenticated and GetAuthenticatedUserName then read them. Each
 * request must authenticate again.
 */
using System;
using System.Web;
using System.Web.Hosting;
using Zendedex.ihawu.Business;
using Zendedex.Foundation;
using Zendedex.Foundation.Exceptions;

namespace Zendedex.ihawu.Web.webservices
{
    public class WebServiceAuthenticationProvider : IAuthenticationProvider
    {
        private const string USERNAME_FIELD = "wsap_username";
        private const string AUTHENTICATED_FIELD = "wsap_authenticated";

        public virtual string GetAuthenticatedUserName()
        {
            // Outside a web request there is no HttpContext, so this throws instead of returning
            // null.
            if (HttpContext.Current == null)
                throw new Exception("WebServiceAuthenticationProvider is not valid for non-web environment.");

            if (IsAuthenticated())
                return (string)HttpContext.Current.Items[USERNAME_FIELD];
            else
                return null;
        }

        public virtual bool IsAuthenticated()
        {
            if (HttpContext.Current == null)
                throw new Exception("WebServiceAuthenticationProvider is not valid for non-web environment.");

            object auth = HttpContext.Current.Items[AUTHENTICATED_FIELD];
            // A missing flag counts as not authenticated.
            return auth != null && (bool)auth;
        }

        public static AuthenticationStatus Authenticate(string username, string password)
        {
            Authenticator authenticator = new Authenticator(new ihawu.Business.LoginProvider());
            AuthenticationStatus authenticated = authenticator.Authenticate(username, password, -1);
            // The status is returned whether or not it succeeded, and the request state is set
            // only on success.
            if (authenticated.Authenticated)
            {
                SetAuthentication(username);
            }
            return authenticated;
        }

        private static void SetAuthentication(string userName)
        {
            HttpContext.Current.Items[USERNAME_FIELD] = userName;
            HttpContext.Current.Items[AUTHENTICATED_FIELD] = true;
        }

        private static void ClearAuthentication(string userName)
        {
            HttpContext.Current.Items[USERNAME_FIELD] = userName;
            HttpContext.Current.Items[AUTHENTICATED_FIELD] = false;
        }
    }
}
