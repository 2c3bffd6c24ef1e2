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
            string[] noerrors = new string[0];
            Errors = noerrors;
            Token = "";
        }


    }
}
