/*
 * Provides a button that fills a target TextBox with a generated password. The target is set
 * through Control, or is found on load by the ID held in the ControlToPopulate attribute among the
 * parent's controls. Setting Control wires the button's client click to GeneratePasswordPrompt
 * with the box's client ID. The server click generates text using the length and character set
 * kept in view state.
 */
using System;
using System.Web.UI.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.usercontrols
{
	public class GeneratePassword : System.Web.UI.UserControl
	{
		protected Zendedex.Foundation.WebControls.Button GeneratePasswordButton;
		private TextBox _control;

		#region Control Events

		private void Page_Load(object sender, EventArgs e)
		{
			((Zendedex.Foundation.WebControls.BasePage) Page).ClientScripts["generatepassword"] = ResolveUrl("~/scripts/generatepassword.js");

			// With no target yet, the attribute's ID is looked up; a blank ID is ignored, a
			// missing control leaves Control null, and a control that is not a TextBox makes the
			// cast throw.
			if (Control == null)
			{
				var controlId = Attributes["ControlToPopulate"];

				if (controlId != null && controlId.Trim() != "")
				{
					Control = (TextBox) Parent.FindControl(controlId);
				}
			}
			else
			{
				Attributes["ControlToPopulate"] = Control.ID;
			}
		}

		private void GeneratePasswordButton_Click(object sender, EventArgs e)
		{
			GenerateAndAssignPassword();
		}

		#endregion

		#region Password

		/// <summary>
		/// Gets / Sets the length of the generated password.
		/// The default value is 10.
		/// </summary>
		public virtual int GeneratePasswordLength
		{
			get
			{
				// The default of 10 is written into view state on first read, so it travels with
				// later postbacks.
				if (ViewState["GeneratePasswordLength"] == null)
					ViewState["GeneratePasswordLength"] = 10;

				return (int) ViewState["GeneratePasswordLength"];
			}
			set { ViewState["GeneratePasswordLength"] = value; }
		}

		/// <summary>
		/// Gets / Sets the character set to generate the password from.
		/// The default is empty.
		/// </summary>
		public virtual string GeneratePasswordCharacterSet
		{
			get
			{
				if (ViewState["GeneratePasswordCharacterSet"] == null)
					ViewState["GeneratePasswordCharacterSet"] = "";

				return (string) ViewState["GeneratePasswordCharacterSet"];
			}
			set { ViewState["GeneratePasswordCharacterSet"] = value; }
		}

		#endregion

		#region Properties

		/// <summary>
		/// The TextBox to generate a random password to.
		/// </summary>
		public virtual TextBox Control
		{
			get { return _control; }
			set
			{
				_control = value;

				if (_control != null)
				{
					// If GeneratePasswordPrompt returns false in the browser, the postback is
					// cancelled and the server click does not run.
					GeneratePasswordButton.Attributes["onclick"] = String.Format("return GeneratePasswordPrompt('{0}');", _control.ClientID);
					Attributes["ControlToPopulate"] = _control.ID;
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Generate the password using the Zendedex.ihawu.Business.PasswordGenerator class.
		/// </summary>
		private void GenerateAndAssignPassword()
		{
			var password = PasswordGenerator.Generate(GeneratePasswordLength, GeneratePasswordCharacterSet);
			// The generated text replaces whatever the target box already holds.
			_control.Text = password;
		}

		#endregion

		#region Web Form Designer Generated Code

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			Load += Page_Load;
			GeneratePasswordButton.Click += GeneratePasswordButton_Click;
		}

		#endregion
	}
}
