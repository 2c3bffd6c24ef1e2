/*
 * Edits the header settings of a secret type chosen by the secrettypeid query value: name,
 * description, active flag, a name pattern with its error message, an optional expiration rule and
 * an optional name history length. Only administrators get past Page_Load. The first request
 * copies the stored type into the controls, and each request then shows or hides the expiration
 * and history rows from their check boxes. Save checks the pattern and numbers, reloads the type,
 * copies the controls back, saves and returns to SecretTypeEdit.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;

using Zendedex.ihawu.Business;


namespace Zendedex.ihawu.Web
{
    public class SecretTypeEditHeader : AdministrationBase
    {
        protected Zendedex.Foundation.WebControls.TextBox SecretTypeNameTextBox;
        protected Zendedex.Foundation.WebControls.CheckBox ActiveCheckBox;
        protected Zendedex.Foundation.WebControls.BusinessValidator NamePatternValidator;
        protected System.Web.UI.WebControls.Button SaveButton;
        protected System.Web.UI.WebControls.Button CancelButton;
        protected System.Web.UI.WebControls.Label IsCheckBoxLabel;
        protected System.Web.UI.WebControls.TextBox SecretTypeDescriptionTextBox;
        protected System.Web.UI.WebControls.TextBox NamePatternTextBox;
        protected System.Web.UI.WebControls.TextBox NamePatternErrorMessageTextBox;
        protected System.Web.UI.HtmlControls.HtmlTableRow TableRow1;
        protected System.Web.UI.HtmlControls.HtmlTableRow TableRow2;
        protected System.Web.UI.HtmlControls.HtmlTableRow SecretNameHistoryCountRow;
        protected Zendedex.Foundation.WebControls.CheckBox ExpirationEnabledCheckBox;
        protected Zendedex.Foundation.WebControls.CheckBox SecretNameHistoryEnabledCheckBox;
        protected Zendedex.Foundation.WebControls.TextBox ExpirationDaysTextBox;
        protected Zendedex.Foundation.WebControls.TextBox SecretNameHistoryCountTextBox;
        protected Zendedex.Foundation.WebControls.DropDownList ExpirationFieldDropDown;
        protected Zendedex.Foundation.WebControls.BusinessValidator ExpirationDaysBusinessValidator;
        protected Zendedex.Foundation.WebControls.BusinessValidator SecretNameHistoryBusinessValidator;

        private void Page_Load(object sender, System.EventArgs e)
        {
            User currentUser = ihawu.Business.User.GetCurrentUser();
            if (!currentUser.IsAdministrator())
            {
                // Non-administrators are sent away before any data is bound or any button handler
                // runs.
                Response.Redirect("~/NoAccess.aspx", true);
                return;
            }
            if (!IsPostBack)
            {
                BindSecretType();
            }
            // Runs after binding on the first request and on every postback. The rows follow the
            // bound values at first and the posted check box states later.
            SetExpirationControlsVisibility();
            SetHistoryCountControlsVisibility();
        }

        private void SetHistoryCountControlsVisibility()
        {
            SecretNameHistoryCountRow.Visible = SecretNameHistoryEnabledCheckBox.Checked;
        }

        private void SetExpirationControlsVisibility()
        {
            bool expirationEnabled = ExpirationEnabledCheckBox.Checked;
            TableRow1.Visible = expirationEnabled;
            TableRow2.Visible = expirationEnabled;
        }

        private void BindSecretType()
        {
            SecretType type = GetSecretType();
            SecretTypeNameTextBox.Text = type.Name;
            SecretTypeDescriptionTextBox.Text = type.SecretTypeDescription;
            NamePatternTextBox.Text = type.NamePattern;
            NamePatternErrorMessageTextBox.Text = type.NamePatternErrorMessage;
            ActiveCheckBox.Checked = type.Active;
            // Worked: a history length of 5 checks the box, shows the row and fills in "5"; a
            // length of 0 leaves the box unchecked, the row hidden and the text empty.
            SecretNameHistoryEnabledCheckBox.Checked = type.SecretNameHistoryLength > 0;
            SecretNameHistoryCountRow.Visible = type.SecretNameHistoryLength > 0;
            if (type.SecretNameHistoryLength != 0)
            {
                SecretNameHistoryCountTextBox.Text = type.SecretNameHistoryLength.ToString();
            }


            // Any field id other than -1 is taken as expiration being set, so the box starts
            // checked with the stored day count.
            if (type.ExpirationFieldId != -1)
            {
                ExpirationEnabledCheckBox.Checked = true;
                ExpirationDaysTextBox.Text = type.ExpirationDays.ToString();
            }
            BindExpirationFieldDropDown(type);
        }

        private void BindExpirationFieldDropDown(SecretType type)
        {
            DataTable dataTable = type.GetAllSecretFields(type.TypeID);
            // An empty filter selects every row, sorted by display name, so the list is
            // alphabetical. The item whose id matches the stored expiration field is preselected.
            // This runs only from BindSecretType, on the first request.
            DataRow[] rows = dataTable.Select("", "SecretFieldDisplayName ASC");
            foreach (DataRow row in rows)
            {
                String name = (String)row["SecretFieldDisplayName"];
                int id = (int)row["SecretFieldId"];
                ListItem item = new ListItem(name, id.ToString());
                ExpirationFieldDropDown.Items.Add(item);
                if (type.ExpirationFieldId == id)
                {
                    item.Selected = true;
                }
            }
        }

        private SecretType GetSecretType()
        {
            int id = GetSecretTypeId();
            return SecretType.Get(id);
        }

        private int GetSecretTypeId()
        {
            // A missing query value converts to 0.
            return Convert.ToInt32(Request.QueryString["secrettypeid"]);
        }

        #region Web Form Designer generated code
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
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            ExpirationEnabledCheckBox.CheckedChanged += new System.EventHandler(this.ExpirationEnabledCheckBox_CheckedChanged);
            ExpirationEnabledCheckBox.AutoPostBack = true;
            SecretNameHistoryEnabledCheckBox.CheckedChanged += new System.EventHandler(this.SecretNameHistoryEnabledCheckBox_CheckedChanged);

        }
        #endregion

        private void RedirectBackToSecretTypeEdit()
        {
            Response.Redirect("SecretTypeEdit.aspx?secrettypeid=" + GetSecretTypeId());
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The result is ignored. The call only makes Regex parse the pattern, which throws
                // for bad syntax such as an unclosed bracket, and that message is shown instead of
                // saving.
                Regex.IsMatch("data", NamePatternTextBox.Text);
            }
            catch (Exception exception)
            {
                NamePatternValidator.Fail(string.Format("Invalid Name Pattern: {0}", exception.Message));
                return;
            }

            // Visible is false when the control or any of its containers is hidden, so the day
            // count is checked only while it is shown.
            if (ExpirationDaysTextBox.Visible)
            {
                // This allows positive integers of up to nine digits only, so "0", "007", "-1",
                // blanks and numbers that would overflow in int.Parse below are refused.
                if (!Regex.IsMatch(ExpirationDaysTextBox.Text, "^[1-9][0-9]{0,8}$"))
                {
                    ExpirationDaysBusinessValidator.Fail("Please enter a valid number for Expiration Days greater than 0.");
                    return;
                }
            }

            if (SecretNameHistoryCountTextBox.Visible)
            {

                // Same nine-digit positive rule as for expiration days, which keeps the int.Parse
                // of the history length below from failing.
                if (!Regex.IsMatch(SecretNameHistoryCountTextBox.Text, "^[1-9][0-9]{0,8}$"))
                {
                    SecretNameHistoryBusinessValidator.Fail("Please enter a valid number for Secret Name History greater than 0.");
                    return;
                }
            }

            // Runs the page's own validators after the manual checks, and any failure stops the
            // click before anything is changed.
            this.Page.Validate();
            if (!IsValid)
            {
                return;
            }

            // The type is loaded again from storage and only the edited properties are
            // overwritten.
            SecretType type = GetSecretType();
            type.Name = SecretTypeNameTextBox.Text;
            type.Active = ActiveCheckBox.Checked;
            type.SecretTypeDescription = SecretTypeDescriptionTextBox.Text;
            // The organization is always taken from the signed-in user, not from the form.
            type.OrganizationId = Global.GetCurrentUser().OrganizationId;
            type.NamePattern = NamePatternTextBox.Text;
            type.NamePatternErrorMessage = NamePatternErrorMessageTextBox.Text;
            type.ExpirationFieldId = ExpirationEnabledCheckBox.Checked ? Int32.Parse(ExpirationFieldDropDown.SelectedValue) : ihawu.Business.Nulls.Numeric;
            // Worked: with expiration unchecked the field id becomes Nulls.Numeric and the days 0.
            // With it checked, field 12 chosen and "30" entered, the field id is 12 and the days
            // 30.
            type.ExpirationDays = (type.ExpirationFieldId == ihawu.Business.Nulls.Numeric) ? 0 : int.Parse(ExpirationDaysTextBox.Text);
            // An expiration field the type rejects ends the click without saving or redirecting,
            // so the page is shown again.
            if (type.ExpirationFieldId != ihawu.Business.Nulls.Numeric && !type.IsFieldIdValid(type.ExpirationFieldId))
            {
                 return;
            }
            // Unchecked history stores 0, which BindSecretType reads back as history being off.
            type.SecretNameHistoryLength = SecretNameHistoryEnabledCheckBox.Checked ? int.Parse(SecretNameHistoryCountTextBox.Text) : 0;

            type.Save();
            RedirectBackToSecretTypeEdit();
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            RedirectBackToSecretTypeEdit();
        }

        private void ExpirationEnabledCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            SetExpirationControlsVisibility();
        }

        private void SecretNameHistoryEnabledCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            SetHistoryCountControlsVisibility();
        }
    }
}
