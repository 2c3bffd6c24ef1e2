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
	[ToolboxData("<{0}:MoneyValidator runat=server></{0}:MoneyValidator>")]
	[DefaultProperty("Text")]
	public class MoneyValidator : BaseValidator
	{
		private	string	_fieldName	= "";
		private	decimal	_maximumAmount	= 100000000;

		/// <summary>
		/// 
		/// </summary>
		public MoneyValidator()
		{
			this.CssClass = "MoneyValidator";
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

		[Browsable(true)]
		public virtual	decimal	MaximumAmount
		{
			get {return this._maximumAmount;}
			set {this._maximumAmount = value;}
		}


		// Validation
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// Set a default error message if one isn't set
			if (this.ErrorMessage == null || this.ErrorMessage.Length==0)
			{
				if (this._fieldName != null && this._fieldName.Length>0)
					this.ErrorMessage = _fieldName + " must be a valid money amount.";
			}
		}

		// set IsValid...
		protected override bool EvaluateIsValid()
		{
			string stringValue = this.GetControlValidationValue(this.ControlToValidate);

			// is it empty?
			if (stringValue != null && stringValue.Length > 0)
			{
				// create the regex object with our pattern, ignoring the whitespace around it
				Regex objRegex = new Regex(@"
					^\s*\${0,1}\s*([0-9,\.\s]+)$
					",RegexOptions.IgnorePatternWhitespace);
				Match objMatch = objRegex.Match(stringValue);

				// does it match our pattern
				if (!objMatch.Success)
					return false;

				string rawCurrency = objMatch.Groups[1].Value;

				// is it too big?
				try
				{
					// try to convert it and see if it is under the maximum amount
					decimal dc = this.ParseCurrency(rawCurrency);
					return  dc < _maximumAmount;
				}
				catch
				{
					return false;
				}
				

			}
			// nothing so it's ok
			else
				return true;
		}

		private decimal ParseCurrency(string currencyAsText)
		{
			// convert the string to a number by:
			// 1. trimming off the $ and , characters
			string temp = currencyAsText.Trim(new char[]{',','$',' '});
			// 2. removing the space characters
			temp = temp.Replace(" ","");

			// 3. convert to a decimal
			return	Convert.ToDecimal(temp);

		}
	}
}
