/*
 * Server-side check that a non-empty input is digits with at most one decimal point and optional
 * surrounding whitespace; client script is off and '!' marks an error.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zendedex.Foundation.WebControls
{
	[ToolboxData("<{0}:DecimalValidator runat=server></{0}:DecimalValidator>")]
	[DefaultProperty("Text")]
	public class DecimalValidator : BaseValidator
	{
		private string _fieldName = "";
		[Browsable(true)]
		public virtual string FieldName
		{
			get { return _fieldName; }
			set { _fieldName = value; }
		}

    public DecimalValidator()
    {
      CssClass = "DecimalValidator";
			Text = "!";
			Display = ValidatorDisplay.Static;
			ForeColor = Color.Empty;
			EnableClientScript = false;
    }

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);

			if (ErrorMessage == null || ErrorMessage.Length == 0)
			{
				// The default message is built only when a field name is given; otherwise
				// ErrorMessage stays empty.
				if (_fieldName != null && _fieldName.Length > 0)
				{
					base.ErrorMessage = _fieldName + " must be a valid decimal.";
				}
			}
		}

		protected override bool EvaluateIsValid()
		{
			string value = base.GetControlValidationValue(base.ControlToValidate);
			if (value != null && value.Length > 0)
			{
				Regex regex =
					new Regex(
						@"
					^\s*\d*\.?\d*\s*$
					", RegexOptions.IgnorePatternWhitespace);

				return regex.IsMatch(value);
			}
			return true;
		}
	}
}
