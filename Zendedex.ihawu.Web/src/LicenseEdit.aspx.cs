/*
 * Edits or creates a license: the id from the query string is kept in view state, save turns known
 * license errors into validator messages, and both buttons return to that license or to the
 * license list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	/// <summary>
	/// Gives license pages a CurrentLicense id held in view state; Convert.ToInt32 turns a missing
	/// entry into 0, which the pages treat as a new license.
	/// </summary>
	public class LicensePageBase : AdministrationBase
	{
		/// <summary>
		/// Get/Set the current License
		/// </summary>
		protected int CurrentLicense
		{
			get { return Convert.ToInt32( ViewState["CurrentLicense"] ); }
			set { ViewState["CurrentLicense"] = value; }
		}
	}

	/// <summary>
	/// Summary description for LicenseEdit.
	/// </summary>
	public class LicenseEdit : LicensePageBase
	{
		protected Zendedex.Foundation.WebControls.TextBox LicenseNameTextBox;
		protected Zendedex.Foundation.WebControls.TextBox LicenseKeyTextBox;
		protected Zendedex.Foundation.WebControls.Button SaveButton;
		protected Zendedex.Foundation.WebControls.Button CancelButton;

		protected MasterPage masterPage;
		protected Zendedex.Foundation.WebControls.BusinessValidator CustomBusinessValidator;

		private void Page_Load(object sender, System.EventArgs e)
		{
			Zendedex.ihawu.Business.User.ValidateAdministrator();
			if(!IsPostBack)
			{
				// A missing licenseid gives 0, so the fields stay blank and CurrentLicense stays 0
				// for a new license.
				int intLicenseID = Convert.ToInt32( Request.QueryString["licenseid"] );
				if(intLicenseID > 0)
				{
					CurrentLicense = intLicenseID;
					License license = License.Load(intLicenseID);

					this.LicenseNameTextBox.Text = license.LicenseName;
					this.LicenseKeyTextBox.Text = license.LicenseKey;
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.SaveButton.Click += new EventHandler(SaveButton_Click);
			this.CancelButton.Click += new EventHandler(CancelButton_Click);
		}
		#endregion

		private void SaveButton_Click(object sender, EventArgs e)
		{
			if(IsValid)
			{
				License license = null;
				if(this.CurrentLicense > 0)
				{
					license = License.Load(this.CurrentLicense);
				}
				else
				{
					license = new License();
				}

				license.LicenseName = this.LicenseNameTextBox.Text;
				license.LicenseKey = this.LicenseKeyTextBox.Text;
				// The owner is set to the signed-in user's organization, also when editing an
				// existing license.
				license.OrganizationId = Global.GetCurrentUser().OrganizationId;
				
				try
				{
					license.Save();
				}
				catch (Exception ex)
				{
					// Matches exact exception messages from Save; each known one shows a localized
					// message and keeps the user on the page, and any other error is rethrown with
					// throw, which keeps its stack trace.
					if (ex.Message == "Bad license key.")
					{
						CustomBusinessValidator.Fail(GetResourceProvider().GetMessage("BadLicenseKey"));
						return;
					}
					else if (ex.Message == "The license key is already in use.")
					{
						CustomBusinessValidator.Fail(GetResourceProvider().GetMessage("LicenseKeyInUse"));
						return;
					}
					else if (ex.Message == "Invalid license.")
					{
						CustomBusinessValidator.Fail(GetResourceProvider().GetMessage("InvalidLicense"));
						return;
					}
					throw;
				}

				RedirectUser();
			}
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			RedirectUser();
		}


		private void RedirectUser()
		{
			// For example, after editing license 5 the user goes to License.aspx?licenseid=5;
			// after creating one, to the list.
			if(this.CurrentLicense > 0)
			{
				Response.Redirect("License.aspx?licenseid=" + this.CurrentLicense);
			}
			else
			{
				Response.Redirect("Licenses.aspx");
			}
		}
	}
}
