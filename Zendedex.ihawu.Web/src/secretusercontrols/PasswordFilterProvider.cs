/*
 * Applies the site-wide password policy from Configuration.Instance to a PasswordValidator: each
 * character-class filter is switched on or off to match its setting and given a localized error
 * message.
 */
namespace Zendedex.ihawu.Web.Secretusercontrols
{
    using Zendedex.ihawu.Business;
    using Zendedex.ihawu.Business.Resource;
    using Zendedex.Foundation.WebControls;

    public class PasswordFilterProvider
    {
        public static void SetDefaultFilters(secretusercontrols.PasswordValidator validator, ResourceProvider provider)
        {
            Configuration configuration = Configuration.Instance;

            // Filter names must match keys created in the PasswordValidator constructor; the
            // indexer returns null for any other name.
            validator["SymbolsFilter"].Enabled = configuration.RequireSymbols;
            validator["SymbolsFilter"].ErrorMessage = provider.GetMessage("SymbolsRequiredErrorMessage");
            validator["LowercaseFilter"].Enabled = configuration.RequireLowercase;
            validator["LowercaseFilter"].ErrorMessage = provider.GetMessage("LowercaseRequiredErrorMessage");
            validator["UppercaseFilter"].Enabled = configuration.RequireUppercase;
            validator["UppercaseFilter"].ErrorMessage = provider.GetMessage("UppercaseRequiredErrorMessage");
            validator["NumbersFilter"].Enabled = configuration.RequireNumbers;
            validator["NumbersFilter"].ErrorMessage = provider.GetMessage("NumbersRequiredErrorMessage");

            // With MinLength 0 or less the length filter is not touched and keeps its earlier
            // Enabled state. For MinLength 8 the filter is enabled with MinLength 8, and 8 fills
            // the message's first format placeholder.
            if (configuration.MinLength > 0)
            {
                validator["MinLengthFilter"].Enabled = true;
                ((secretusercontrols.PasswordValidator.PasswordLengthFilter)
                    validator["MinLengthFilter"]).MinLength = configuration.MinLength;
            
                validator["MinLengthFilter"].ErrorMessage = string.Format(
                    provider.GetMessage("MinPasswordLengthErrorMessage"), configuration.MinLength);
            }
        }
    }
}
