using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.Foundation.Configuration;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.secretusercontrols
{
	public class SecretName : System.Web.UI.UserControl
	{
		protected Zendedex.Foundation.WebControls.Label SecretNameLabel;

		private void Page_Load(object sender, System.EventArgs e)
		{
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new EventHandler(SecretName_PreRender);
		}
		#endregion

		/// <summary>
		/// Works only on pages derived from SecretPageBase; elsewhere, or with no current secret,
		/// the label keeps its markup text.
		/// </summary>
		private void SecretName_PreRender(object sender, EventArgs e)
		{
			// Load the secret name
			SecretPageBase spb = Page as SecretPageBase;
			if (spb != null) 
			{
				// Read at PreRender so a secret chosen or changed during the page's events is
				// shown.
				Secret secret = spb.GetCurrentSecret();
				if (secret != null) 
				{
					SecretNameLabel.Text = secret.SecretName;
				}
			}
		}
	}
}
