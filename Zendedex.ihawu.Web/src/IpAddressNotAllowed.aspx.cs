/*
 * Signs the visitor out of forms authentication on every load and shows a localized message saying
 * their IP address is not allowed.
 */
using System;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	public class IpAddressNotAllowed : PageBase
	{
		protected Zendedex.Foundation.WebControls.Label loggedOutMessage;

		private void Page_Load(object sender, EventArgs e)
		{
			System.Web.Security.FormsAuthentication.SignOut();
			loggedOutMessage.Text = GetResourceProvider().GetMessage("IpAddressNotAllowed");
		}

		#region Web Form Designer Generated Code

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			Load += Page_Load;
		}

		#endregion
	}
}
