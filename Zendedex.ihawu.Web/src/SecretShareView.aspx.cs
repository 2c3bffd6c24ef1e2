/*
 * On every load, postbacks included, the page reads the secret id from the query string into
 * CurrentSecret, which is inherited from SecretPageBase and kept in view state.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Zendedex.ihawu.Business;
using Zendedex.Foundation;
using Zendedex.Foundation.WebControls;

namespace Zendedex.ihawu.Web
{
	public class SecretShareView : SecretPageBase
	{
		protected MasterPage masterPage;
		private void Page_Load(object sender, System.EventArgs e)
		{
			CurrentSecret = GetSecretIDFromQueryString();
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
