namespace Zendedex.ihawu.Web.webservices {
   

  
    public class SearchSecretsResult {
        public string[] Errors;
        public SecretSummary[] SecretSummaries;
        public SearchSecretsResult() {
            // Errors starts empty rather than null so callers can read its length without a null
            // check.
            string[] emptyErrors = new string[0];
            this.Errors = emptyErrors;
        }
    }
}
