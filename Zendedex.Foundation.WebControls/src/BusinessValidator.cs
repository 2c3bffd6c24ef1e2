/*
 * Validator bound to no input control, used to report server-side business failures: it starts
 * hidden and valid, and Fail marks it invalid with a message.
 */
using System.Web.UI.WebControls;

namespace Zendedex.Foundation.WebControls
{
	public class BusinessValidator : BaseValidator
	{
		public BusinessValidator()
		{
			this.CssClass = "BusinessValidator";
			Display = ValidatorDisplay.Static;
			Text = "!";
			Display = ValidatorDisplay.Static;
			ForeColor = System.Drawing.Color.Empty;
			EnableClientScript = false;
			Visible = false;
		}

		public virtual void Fail(string message)
		{
			IsValid = false;
			ErrorMessage = message;
		}

		protected override bool EvaluateIsValid()
		{
			// Returns the flag as it stands, so a failure set by Fail survives validation.
			return IsValid;
		}

		/// <summary>
		/// Lets the validator work without ControlToValidate.
		/// </summary>
		protected override bool ControlPropertiesValid()
		{
			// This should always return true
			return true;
		}
	}
}
