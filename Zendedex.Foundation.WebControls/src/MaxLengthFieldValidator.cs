using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace Zendedex.Foundation.WebControls
{

	/// <summary>
	/// Extended version of the System.Web.UI.WebControls.BaseValidator class.
	/// </summary>
	[ToolboxData("<{0}:MaxLengthFieldValidator runat=server></{0}:MaxLengthFieldValidator>")]
	[DefaultProperty("Text")]
	public class MaxLengthFieldValidator : BaseValidator
	{
		private	string	_fieldName	= "";
		private	int	_maxLength				= 20;

		/// <summary>
		/// 
		/// </summary>
		public MaxLengthFieldValidator()
		{
			this.CssClass = "MaxLengthFieldValidator";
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
		public virtual	int		MaxLength
		{
			get {return this._maxLength;}
			set {this._maxLength = value;}
		}


		// Validation
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Set a default error message if one isn't set
			if (this.ErrorMessage == null || this.ErrorMessage.Length==0)
			{
				if (this._fieldName != null && this._fieldName.Length>0)
					this.ErrorMessage = _fieldName + " must contain less than " + this._maxLength + " characters.";
			}

		}

		// set IsValid...
		protected override bool EvaluateIsValid()
		{
			string stringValue = this.GetControlValidationValue(this.ControlToValidate);

			//if its not null and it's not over the max length it's ok
			if (stringValue != null &&
				stringValue.Length > this._maxLength)
				return false;

			return true;


		}
	}
}
