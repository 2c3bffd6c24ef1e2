/*
 * Edits or creates an Active Directory domain record for administrators, chosen by the domainid
 * query-string value that both loading and saving read through GetCurrentDomain. On the first
 * request, Page_Load checks the add-on license. It then either fills the form from the stored
 * domain or, for a new one, checks Active by default. Saving loads or creates the domain, copies
 * the form into it and returns to the domain list.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.Foundation.Input;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Web.usercontrols;

namespace Zendedex.ihawu.Web
{
	public class ActiveDirectoryDomain : AdministrationBase 
	{		
		protected Zendedex.Foundation.WebControls.TextBox DomainTextBox;
		protected Zendedex.Foundation.WebControls.TextBox UserNameTextBox;
		
		protected Zendedex.Foundation.WebControls.CheckBox ActiveCheckBox;
		protected customcontrols.PasswordTextBox PasswordTextBox;
		protected Zendedex.Foundation.WebControls.Button CancelButton;
		protected Zendedex.Foundation.WebControls.Button SaveButton;

		/// <summary>
		/// Returns 0 for a missing or blank domainid, and callers treat 0 as a new domain. Any
		/// other value goes through Int32.Parse, so non-numeric text throws.
		/// </summary>
		private int GetCurrentDomain()
		{
			
			string domainId = Request.QueryString["domainid"];
			
			if(domainId == null || domainId.Trim().Length == 0)
				return 0;
			
			return Int32.Parse(domainId);
			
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
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);

		}

		
		#endregion

		private void Page_Load(object sender, EventArgs e)
		{
			// Runs on every request, postbacks included, before the first-load work below.
			Zendedex.ihawu.Business.User.ValidateAdministrator();

			
			if(!Page.IsPostBack)
			{
				RedirectIfNoLicense();
				
				
				int domainId = GetCurrentDomain();

				if(domainId > 0)
				{
					Zendedex.ihawu.Business.Domain domain = Zendedex.ihawu.Business.Domain.Load(domainId);
					DomainTextBox.Text = domain.DomainName;
					UserNameTextBox.Text = domain.UserName;
					ActiveCheckBox.Checked = domain.Active;
				}
				else
					ActiveCheckBox.Checked = true;
			}
		}

		private void RedirectIfNoLicense()
		{
			if (! License.IsValidForActiveDirectoryAddOn())
			{
				Response.Redirect("noaccess.aspx", true);
			}
		}

		
		private void CancelButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("~/ActiveDirectoryDomains.aspx", true);
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			int domainId = GetCurrentDomain();
	
			Zendedex.ihawu.Business.Domain domain;
			if (domainId > 0)
			{
				domain = Zendedex.ihawu.Business.Domain.Load(domainId);
			} 
			else 
			{
				domain = new Zendedex.ihawu.Business.Domain();
			}

            domain.DomainName = DomainTextBox.Text;
            // On an existing domain, an empty password box leaves the stored password untouched. A
            // new domain always takes the box's value, even an empty one.
            if (domainId <= 0 || PasswordTextBox.Text.Length > 0)
                domain.Password = PasswordTextBox.Text;
            domain.Active = ActiveCheckBox.Checked;
			domain.ConfigurationId = Configuration.Instance.Id;
            domain.UserName = UserNameTextBox.Text;
			
			domain.Save();

			Response.Redirect("~/ActiveDirectoryDomains.aspx");
			
		}

		
	}
}
