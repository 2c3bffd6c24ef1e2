/*
 * Carries a search's secret summaries and errors; Errors starts empty, not null.
 */
namespace Zendedex.ihawu.Web.webservices {
   

  
    public class SearchSecretsResult {
        public string[] Errors;
        public SecretSummary[] SecretSummaries;
        public SearchSecretsResult() {
            this.Errors = new string[0];
        }
    }
}
