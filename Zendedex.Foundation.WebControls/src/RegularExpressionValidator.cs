/*
 * A regular expression validator with house defaults: it shows "!" in a CSS-styled,
 * space-reserving slot, checks only on the server, and builds its message from FieldName when none
 * is given.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing;

namespace Zendedex.Foundation.WebControls
{
	/// <summary>
	/// Extended version of the System.Web.UI.WebControls.RegularExpressionValidator class.
	/// </summary>
	[ToolboxData("<{0}:RegularExpressionValidator runat=server></{0}:RegularExpressionValidator>")]
	[DefaultProperty("Text")]
	public class RegularExpressionValidator : System.Web.UI.WebControls.RegularExpressionValidator
	{
		private	string	_fieldName	= "";

		/// <summary>
		/// 
		/// </summary>
		public RegularExpressionValidator()
		{
			this.CssClass = "RegularExpressionValidator";
			this.Text = "!";
			this.Display = ValidatorDisplay.Static;
			// Clearing the color leaves the marker's color to the CSS class.
			this.ForeColor = Color.Empty;
			this.EnableClientScript = false;
		}

		[Browsable(true)]
		public virtual	string	FieldName
		{
			get {return this._fieldName;}
			set {this._fieldName = value;}
		}

		// set a default error message and include the property name
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (this.ErrorMessage == null || this.ErrorMessage.Length==0)
			{
				// Runs in OnLoad, after markup properties are set; e.g. FieldName "Zip" gives "Zip
				// is invalid."
				if (_fieldName != null && _fieldName.Length > 0)
					this.ErrorMessage = _fieldName + " is invalid.";
			}
		}

	}
}
