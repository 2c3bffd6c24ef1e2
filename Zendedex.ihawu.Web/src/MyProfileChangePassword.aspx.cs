using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	public class MyProfileChangePassword : PageBase 
	{
		protected MasterPage masterPage;

        protected Zendedex.ihawu.Web.customcontrols.NewDialog ChangePasswordDialog;
        protected Zendedex.ihawu.Web.customcontrols.NewDialog ActiveDirectoryUserMessageDialog;

		protected Zendedex.Foundation.WebControls.Button BackButton;

		private void Page_Load(object sender, EventArgs e)
		{
			if (Global.GetCurrentUser().DomainId > 0)
			{
				ChangePasswordDialog.Visible = false;
				ActiveDirectoryUserMessageDialog.Visible = true;
			}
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
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);

		}

		private void BackButton_Click(object sender, EventArgs e)
		{
			
			Response.Redirect("myprofile.aspx", true);
			
		}
		#endregion




	}
}
