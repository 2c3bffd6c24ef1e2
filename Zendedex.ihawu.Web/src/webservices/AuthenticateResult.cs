/*
 * Holds the result of an authentication call: its errors and a token. Both start empty rather than
 * null.
 */
using System.Web;
using System.Web.Services;

namespace Zendedex.ihawu.Web.webservices
{
    public class AuthenticateResult
    {
        public string[] Errors;
        public string Token;


        public AuthenticateResult()
        {
            Errors = new string[0];
            Token = "";
        }


    }
}
