using System;

using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.usercontrols
{
	public class NumberOfUsersLicenses : UserControlBase
	{
		protected Zendedex.Foundation.WebControls.Label NumberOfLicensedUsersLabel;
		protected Zendedex.Foundation.WebControls.Label NumberOfEnabledUsersLabel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{				
				BindNumberOfLicensesAndUsers();
			}
		}

		private void BindNumberOfLicensesAndUsers() 
		{
			int numberOfLicensedUsers = 1;
			if(System.Web.HttpContext.Current.Items["LICENSED_FOR_USERS"] != null)
				Session["LICENSED_FOR_USERS"] = System.Web.HttpContext.Current.Items["LICENSED_FOR_USERS"];

			if (Session["LICENSED_FOR_USERS"] != null)
				numberOfLicensedUsers = Convert.ToInt32(Session["LICENSED_FOR_USERS"]);
			
			NumberOfLicensedUsersLabel.Text = string.Format(GetResourceProvider().GetMessage("LicensedUsers"), numberOfLicensedUsers);

			int numberOfEnabledUsers = User.GetAllEnabled().Length;
			NumberOfEnabledUsersLabel.Text = string.Format(GetResourceProvider().GetMessage("TotalUsers"), numberOfEnabledUsers);
		}
		#region Override

		protected override void OnInit(EventArgs e)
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
		}
		#endregion
	}
}
