using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Zendedex.Foundation.WebControls
{
	/// <summary>
	/// Extended version of the System.Web.UI.WebControls.BaseValidator class.
	/// </summary>
	[ToolboxData("<{0}:NumberValidator runat=server></{0}:NumberValidator>")]
	[DefaultProperty("Text")]
	public class NumberValidator : BaseValidator
	{
		private	string	_fieldName	= "";

		/// <summary>
		/// 
		/// </summary>
		public NumberValidator() : base()
		{
			this.CssClass = "NumberValidator";
			this.Text = "!";
			this.Display = ValidatorDisplay.Static;
			this.ForeColor = System.Drawing.Color.Empty;
			this.EnableClientScript = false;
		}

		[Browsable(true)]
		public virtual	string	FieldName
		{
			get {return this._fieldName;}
			set {this._fieldName = value;}
		}

		// Validation
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Set a default error message if one isn't set
			if (this.ErrorMessage == null  ||  this.ErrorMessage.Length==0)
			{
				if (this._fieldName != null && this._fieldName.Length>0)
					this.ErrorMessage = _fieldName + " must be a valid number.";
			}
		}

		// set IsValid...
		protected override bool EvaluateIsValid()
		{
			string stringValue = this.GetControlValidationValue(this.ControlToValidate);

			if (stringValue != null && stringValue.Length > 0)
			{
				// create the regex object with our pattern, ignoring the whitespace around it
				Regex objRegex = new Regex(@"
					^\s*[0-9]+\s*$
					",RegexOptions.IgnorePatternWhitespace);

				return objRegex.IsMatch(stringValue);
			}
			else
				return true;
		}
	}
}
