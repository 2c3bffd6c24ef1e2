/*
 * Validator that checks the text of the TextBox named by ControlToValidate against a set of named
 * filters. Each filter is either a regular expression that must match somewhere in the password or
 * a minimum length. Callers such as PasswordFilterProvider enable filters and set their messages
 * by name through the indexer. Validation stops at the first enabled filter that fails and reports
 * that filter's message.
 */
namespace Zendedex.ihawu.Web.secretusercontrols
{
    using System.Collections;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Text.RegularExpressions;

    public class PasswordValidator : Zendedex.Foundation.WebControls.BusinessValidator
    {
        private Hashtable _filterHashtable = new Hashtable();

        public PasswordValidator()
        {
            // IsMatch is unanchored: "abc!" passes the symbols filter because "!" is neither a
            // letter nor a digit, while "abc" fails it. Every filter starts disabled.
            this._filterHashtable["SymbolsFilter"] = new RegexFilter(".*[^a-zA-Z0-9].*");
            this._filterHashtable["LowercaseFilter"] = new RegexFilter(".*[a-z].*");
            this._filterHashtable["UppercaseFilter"] = new RegexFilter(".*[A-Z].*");
            this._filterHashtable["NumbersFilter"] = new RegexFilter(".*[0-9].*");
            this._filterHashtable["MinLengthFilter"] = new PasswordLengthFilter();
        }

        /// <summary>
        /// The setter adds or replaces a filter, and any filter stored here takes part in
        /// ValidatePassword.
        /// </summary>
        public BaseFilter this[string filterName]
        {
            get
            {
                return (BaseFilter)this._filterHashtable[filterName];
            }
            set
            {
                this._filterHashtable[filterName] = value;
            }
        }

        public void ValidatePassword()
        {
            // Looks the TextBox up among the validator's siblings, so both must sit in the same
            // naming container.
            string password = ((TextBox)this.Parent.FindControl(ControlToValidate)).Text;

            // Hashtable order is not insertion order, so when several filters fail, which message
            // appears is not fixed.
            foreach (BaseFilter filter in this._filterHashtable.Values)
            {
                if (filter.Enabled && !filter.Validate(password))
                {
                    base.ErrorMessage = filter.ErrorMessage;
                    base.IsValid = false;
                    return;
                }
            }

            base.IsValid = true;
        }

        /// <summary>
        /// Runs the filters when the base validator checks its control properties and returns their
        /// outcome.
        /// </summary>
        protected override bool ControlPropertiesValid()
        {
            this.ValidatePassword();
            return IsValid;
        }

        public abstract class BaseFilter
        {
            public bool _enabled;
            public string _errorMessage;

            public bool Enabled
            {
                get
                {
                    return this._enabled;
                }
                set
                {
                    this._enabled = value;
                }
            }

            public string ErrorMessage
            {
                get
                {
                    return this._errorMessage;
                }
                set
                {
                    this._errorMessage = value;
                }
            }

            public abstract bool Validate(string password);
        }

        public class RegexFilter : BaseFilter
        {
            private Regex _regex;

            public RegexFilter(string regex)
            {
                this._regex = new Regex(regex);
            }

            public Regex Regex
            {
                get
                {
                    return this._regex;
                }
                set
                {
                    this._regex = value;
                }
            }

            public override bool Validate(string password)
            {
                return this._regex.IsMatch(password);
            }
        }

        public class PasswordLengthFilter : BaseFilter
        {
            private int _minLength;

            public int MinLength
            {
                get
                {
                    return this._minLength;
                }
                set
                {
                    this._minLength = value;
                }
            }

            /// <summary>
            /// Length is counted in characters; with the default MinLength of 0 every password
            /// passes, and with MinLength 8, "abc1234" (7 characters) fails.
            /// </summary>
            public override bool Validate(string password)
            {
                return (password.Length >= this._minLength);
            }
        }
    }
}
