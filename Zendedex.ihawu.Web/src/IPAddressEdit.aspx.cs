/*
 * Creates or edits a named IP address range for the current user's organization, chosen by the
 * IPAddressRangeId query-string value. Every handler reads that value again through
 * Convert.ToInt32, so a missing value gives 0, which means a new range. On the first request the
 * form is filled from the stored range, and the dialog caption uses the edit or create message.
 * Saving skips all work when an existing range is unchanged; otherwise it runs ValidateTextBoxes
 * and, only on success, copies the form into the range and saves it. Validation checks the name,
 * its uniqueness, each address and then the range, in that order, stopping at the first failure.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.Foundation.Input;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	public class IPAddressEdit : AdministrationBase
	{

        #region Fields (13) 

        protected System.Web.UI.WebControls.TextBox IPAddressNameTextBox;
        protected System.Web.UI.WebControls.TextBox StartIPTextBox;
        protected System.Web.UI.WebControls.TextBox EndIPTextBox;
        protected System.Web.UI.WebControls.Button SaveButton;
        protected System.Web.UI.WebControls.Button CancelButton;
        protected Zendedex.Foundation.WebControls.BusinessValidator IPAddressNameExistsValidator;
        protected Zendedex.Foundation.WebControls.BusinessValidator IPAddressRangeValidator;
	    protected Zendedex.Foundation.WebControls.RequiredFieldValidator StartIPRequiredValidator;
	    protected Zendedex.Foundation.WebControls.RequiredFieldValidator EndIPRequiredValidator;
        protected Zendedex.Foundation.WebControls.RequiredFieldValidator IPAddressNameTextBoxValidator;
        protected Zendedex.Foundation.WebControls.RegularExpressionValidator StartIPRegexValidator;
        protected Zendedex.Foundation.WebControls.RegularExpressionValidator EndIPRegexValidator;
        protected Zendedex.ihawu.Web.customcontrols.NewDialog NewIPAddressDialog;

        #endregion Fields 

        #region Methods (7) 

        // Protected Methods (1) 

        protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

        // Private Methods (6) 

        private void CancelButton_Click(object sender, System.EventArgs e)
		{
            int ipAddressRangeId = Convert.ToInt32(Request.QueryString["IPAddressRangeId"]);
			// An edit returns to that range's own page, while a new range, with id 0, returns to
			// the list.
			if (ipAddressRangeId > 0)
			{
				Response.Redirect(String.Format("~/IPAddress.aspx?IPAddressRangeId={0}",ipAddressRangeId), true);
			}
			else
			{
				Response.Redirect("~/IPAddresses.aspx", true);
			}
		}

        private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
		}

        private bool IsIPRangeValid(string startIp, string endIp)
	    {
            string[] startIpParts = startIp.Split('.');
	        string[] endIpParts = endIp.Split('.');

            return startIpParts[0] == endIpParts[0] && startIpParts[1] == endIpParts[1] && startIpParts[2] == endIpParts[2] &&  int.Parse(startIpParts[3]) <= int.Parse(endIpParts[3]); 
	    }

        private void Page_Load(object sender, System.EventArgs e)
		{
            int ipAddressRangeId = Convert.ToInt32(Request.QueryString["IPAddressRangeId"]);

			if (!IsPostBack)
			{
				if (ipAddressRangeId > 0)
				{
                    IpAddressRange ipAddressRange = IpAddressRange.Load(ipAddressRangeId);
                    IPAddressNameTextBox.Text = ipAddressRange.Name;
                    StartIPTextBox.Text = ipAddressRange.StartIP;
                    EndIPTextBox.Text = ipAddressRange.EndIP;

                    NewIPAddressDialog.Caption = GetResourceProvider().GetMessage("EditExistingIPAddressCaption");
				}
				else
				{
                    NewIPAddressDialog.Caption = GetResourceProvider().GetMessage("CreateIPAddressCaption");
                }
			}
		}

        private void SaveButton_Click(object sender, System.EventArgs e)
		{
            int ipAddressRangeId = Convert.ToInt32(Request.QueryString["IPAddressRangeId"]); 
            IpAddressRange ipAddressRange;

            if (ipAddressRangeId > 0)
            {
                ipAddressRange = IpAddressRange.Load(ipAddressRangeId);

                // An unchanged edit goes straight back to the list without validating or saving.
                if (ipAddressRange.Name == IPAddressNameTextBox.Text &&
                    ipAddressRange.StartIP == StartIPTextBox.Text &&
                    ipAddressRange.EndIP == EndIPTextBox.Text)
                {
                    this.Response.Redirect("IPAddresses.aspx");
                    return;
                }
            }
            else
            {
                ipAddressRange = new IpAddressRange();
            }

            if (ValidateTextBoxes())
            {
                ipAddressRange.Name = IPAddressNameTextBox.Text;
                ipAddressRange.StartIP = StartIPTextBox.Text;
                ipAddressRange.EndIP = EndIPTextBox.Text;
                // The organization is set from the current user on every save, edits included.
                ipAddressRange.OrganizationId = Global.GetCurrentUser().OrganizationId;
                ipAddressRange.Save();
                this.Response.Redirect("IPAddresses.aspx");
            }
		}

        private bool ValidateTextBoxes()
	    {
            if (IPAddressNameTextBox.Text.Trim() == "")
            {
                IPAddressNameTextBoxValidator.ErrorMessage = GetResourceProvider().GetMessage("IPAddressNameEmptyErrorMessage");
                IPAddressNameTextBoxValidator.IsValid = false;
                return false;
            }

            int ipAddressRangeId = Convert.ToInt32(Request.QueryString["IPAddressRangeId"]);
            // Looks up an existing range with this name in the current user's organization.
            IpAddressRange ipAddressRange = IpAddressRange.Load(IPAddressNameTextBox.Text, Global.GetCurrentUser().OrganizationId);

			if (ipAddressRange != null)
            {
                // A match is allowed only when it is the range being edited. Editing range 7 and
                // finding range 7 passes, while a new range (id 0) or a match with id 9 fails.
                bool isEdit = ((ipAddressRangeId > 0) && (ipAddressRange.Id == ipAddressRangeId));
            
                if (!isEdit)
                {
                    this.IPAddressRangeValidator.Fail(GetResourceProvider().GetMessage("IPAddressAlreadyExists"));	
                    return false;
                }
            }

            // The address validators are run by hand here, and the start address must pass both
            // before the end address is checked.
            StartIPRequiredValidator.Validate();
            StartIPRegexValidator.Validate();

            if (!StartIPRequiredValidator.IsValid || !StartIPRegexValidator.IsValid)
            {
                return false;
            }

            EndIPRequiredValidator.Validate();
            EndIPRegexValidator.Validate();

            if (!EndIPRequiredValidator.IsValid || !EndIPRegexValidator.IsValid)
            {
                return false;
            }

            // Reached only after both addresses pass their required and pattern validators.
            if (!IsIPRangeValid(StartIPTextBox.Text, EndIPTextBox.Text))
            {
                this.IPAddressRangeValidator.Fail(GetResourceProvider().GetMessage("InvalidRangeErrorMessage"));
                return false;
            }

	        return true;
	    }
		
		#endregion Methods 
	}
}
