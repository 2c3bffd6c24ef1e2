/*
 * Edits the on/off setting for remote password changing. On first load, an invalid add-on licence
 * sends the user to noaccess.aspx; otherwise the stored setting is shown in the checkbox. Save
 * applies the checkbox value to both the running expired-secret monitor and the configuration,
 * then returns to ConfigurationPasswordChanging.aspx. Cancel returns there without saving.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Zendedex.ihawu.Business;
using Zendedex.Foundation.WebControls;

namespace Zendedex.ihawu.Web
{
	public class ConfigurationPasswordChangingEdit : Zendedex.ihawu.Web.AdministrationBase
	{
		protected Zendedex.Foundation.WebControls.Label EnablePasswordChangingValueLabel;
		protected Zendedex.Foundation.WebControls.Button CancelButton;
		protected Zendedex.Foundation.WebControls.Button SaveButton;
		protected Zendedex.Foundation.WebControls.CheckBox EnablePasswordChangingCheckBox;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				// Without a licence for the remote password changing add-on the page redirects
				// before any settings are shown.
				RedirectIfNoLicense();
				// Binding only on first load keeps the user's checkbox change through the Save
				// postback.
				BindPasswordCheckBox();
			}
		}

		private void RedirectIfNoLicense()
		{
			if(!License.IsValidForRemotePasswordChangingAddOn())
			{
				// Passing true ends the response, so BindPasswordCheckBox never runs for an
				// unlicensed request.
				Response.Redirect("noaccess.aspx", true);
			}
		}

		override protected void OnInit(EventArgs e)
		{
			// Wiring the handlers during Init attaches Page_Load before the Load event is raised.
			InitializeComponent();
			
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.SaveButton.Click += new EventHandler(SaveButton_Click);
			this.CancelButton.Click += new EventHandler(CancelButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private void BindPasswordCheckBox()
		{
			this.EnablePasswordChangingCheckBox.Checked = Configuration.Instance.EnablePasswordChanging;
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("ConfigurationPasswordChanging.aspx");
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			// The monitor is switched at once, while the setting is saved so it persists.
			Business.Federator.ExpiredSecretMonitor.Enabled = this.EnablePasswordChangingCheckBox.Checked;
			Configuration.Instance.EnablePasswordChanging = this.EnablePasswordChangingCheckBox.Checked;
			// Saves the change before leaving the page.
			Configuration.Update();
			Response.Redirect("ConfigurationPasswordChanging.aspx");
		}
	}
}
