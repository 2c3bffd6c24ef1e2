/*
 * Lets the user pick one of the active secret types and then sends them to the import page with
 * that type's id in the query string. The list is filled only on the first request. Continue
 * redirects only when the page's validators pass, and Back returns to the profile page.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Business;
using Zendedex.Foundation.WebControls;
using DropDownList = Zendedex.Foundation.WebControls.DropDownList;
using RequiredFieldValidator = Zendedex.Foundation.WebControls.RequiredFieldValidator;
using Button = Zendedex.Foundation.WebControls.Button;

namespace Zendedex.ihawu.Web
{
	public class ChooseImportType : PageBase
	{
		protected DropDownList drpSecretType;
		protected RequiredFieldValidator reqDrpSecretType;
		protected Button Continue, BackButton;
		protected Zendedex.ihawu.Web.customcontrols.NewDialog ImportDialog;
		protected MasterPage masterPage;
		
		#region Page_Load, OnInit & InitializeComponent
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Binding only on the first request keeps the posted selection; rebinding on postback
			// would reset the list before Continue_Click reads SelectedValue.
			if ( !IsPostBack )
			{
				BindControls();
			}
		}

		private void BindControls()
		{
			SecretType[] activeSecretTypes = SecretType.GetAllActive();
			drpSecretType.DataSource = activeSecretTypes;
			drpSecretType.DataTextField = "Name";
			drpSecretType.DataValueField = "TypeId";
			drpSecretType.DataBind();
			// The localized placeholder goes in at index 0 with value "0", after DataBind, so it
			// is the first entry and no real type is chosen until the user picks one.
			drpSecretType.Items.Insert(0, new ListItem(GetResourceProvider().GetMessage("Select"), "0"));
		}

		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent runs before base.OnInit so the Load and Click handlers are
			// attached before the page raises those events.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			this.Continue.Click += new System.EventHandler(this.Continue_Click);
		}
		#endregion

		private void BackButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect( "MyProfile.aspx" );
		}

		private void Continue_Click(object sender, EventArgs e)
		{
			// IsValid reflects the page's validators, such as reqDrpSecretType; when any fails,
			// the page simply re-renders with their messages.
			if (IsValid)
			{						
				Response.Redirect("Import.aspx?ImportType=" + drpSecretType.SelectedValue);
			}
		}
}
}
