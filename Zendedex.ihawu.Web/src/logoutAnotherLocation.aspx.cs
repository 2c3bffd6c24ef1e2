using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using Zendedex.Foundation.WebControls;

namespace Zendedex.ihawu.Web
{
	public class LogoutAnotherLocation : PageBase
	{
		protected Zendedex.Foundation.WebControls.Label loggedOutMessage;

		private void Page_Load(object sender, System.EventArgs e)
		{
			FormsAuthentication.SignOut();
			loggedOutMessage.Text = "You have logged in at another location, please login again.";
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
		}
		#endregion
	}
}
