/*
 * Admin page for the password generation settings, length and character set, of each password
 * field of one secret type. The type's id comes from the secrettypeid query value. The
 * administrator check runs on every request; the grid is bound only on the first. The grid's Edit,
 * Cancel and Update commands change EditItemIndex and rebind through BindSecretPasswords. Update
 * validates the length and the character set, writes them into a fresh copy of the field's DataRow
 * and passes that row to SecretType.UpdateSecretField.
 */
namespace Zendedex.ihawu.Web
{
    using System;
    using System.Data;
    using Zendedex.Foundation.WebControls;
    using System.Web;
    using System.Web.UI.WebControls;
    using Zendedex.ihawu.Business;
    using System.Text.RegularExpressions;

    public class SecretTypeEditPasswords : AdministrationBase
    {
        protected Zendedex.Foundation.WebControls.Label SecretTypeName;
        protected Zendedex.Foundation.WebControls.DataGrid PasswordFieldsGrid;

        protected Zendedex.Foundation.WebControls.Button BackButton;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // This runs before anything else on every request, so the grid command handlers, which
            // fire after Load, also run only behind this check.
            Zendedex.ihawu.Business.User.ValidateAdministrator();

            if (!IsPostBack)
            {
                BindSecretPasswords();
            }
        }

        private void BindSecretPasswords()
        {
            // The PasswordsForType message is a format string whose {0} takes the type name.
            SecretTypeName.Text = String.Format(GetResourceProvider().GetMessage("PasswordsForType"), GetSecretType().Name);
            PasswordFieldsGrid.DataSource = GetPasswordFields();
            // The key field lets UpdateCommand look up the edited row's SecretFieldID from
            // DataKeys by item index.
            PasswordFieldsGrid.DataKeyField = "SecretFieldID";
            PasswordFieldsGrid.DataBind();
        }

        private DataTable GetPasswordFields()
        {
            // Each call asks the secret type for a new table; GetPasswordField relies on this to
            // edit a row that is not the bound one.
            return GetSecretType().GetAllPasswordFields();
        }

        /// <summary>
        /// Caches the secret type for this page instance, so one request loads it once. If
        /// SecretType.Get returns null, the cache stays null and each call retries the load.
        /// </summary>
        private SecretType _getSecretTypeCached = null;
        private SecretType GetSecretType()
        {
            if(_getSecretTypeCached==null)
            {
                _getSecretTypeCached = SecretType.Get(GetSecretTypeId());
            }
            return _getSecretTypeCached;
        }

        private int GetSecretTypeId()
        {
            // A missing value gives 0; a non-numeric one throws FormatException.
            return Convert.ToInt32(Request.QueryString["secrettypeid"]);
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.PasswordFieldsGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.PasswordFieldsGrid_ItemDataBound);
            this.PasswordFieldsGrid.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.PasswordFieldsGrid_EditCommand);
            this.PasswordFieldsGrid.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.PasswordFieldsGrid_CancelCommand);
            this.PasswordFieldsGrid.UpdateCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.PasswordFieldsGrid_UpdateCommand);
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);

        }

        private void PasswordFieldsGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Normal and alternating rows show read-only labels, and the row in edit mode gets
            // text boxes. Header and footer items have a null DataItem and match neither branch.
            if (e.Item.DataItem != null && e.Item.ItemType != ListItemType.EditItem)
            {
                DataRowView dataRow = (DataRowView)e.Item.DataItem;
                Zendedex.Foundation.WebControls.Label fieldNameLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("FieldNameLabel");
                Zendedex.Foundation.WebControls.Label generatePasswordLengthLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("GeneratePasswordLengthLabel");
                Zendedex.Foundation.WebControls.Label generatePasswordCharacterSetLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("GeneratePasswordCharacterSetLabel");

                fieldNameLabel.Text = dataRow["SecretFieldDisplayName"].ToString();
                generatePasswordLengthLabel.Text = dataRow["GeneratePasswordLength"].ToString();
                string characterSet = dataRow["GeneratePasswordCharacterSet"].ToString();
                // An empty value, or a DBNull (its ToString gives an empty string), shows the
                // localized default-character-set message instead of a blank cell.
                if (characterSet.Length == 0)
                {
                    generatePasswordCharacterSetLabel.Text = GetResourceProvider().GetMessage("DefaultCharacterSet");
                }
                else
                {
                    generatePasswordCharacterSetLabel.Text = characterSet;
                }
            }
            else if (e.Item.DataItem != null && e.Item.ItemType == ListItemType.EditItem)
            {
                DataRowView dataRow = (DataRowView)e.Item.DataItem;
                Zendedex.Foundation.WebControls.Label fieldNameLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("FieldNameLabel");
                Zendedex.Foundation.WebControls.TextBox generatePasswordLengthTextBox = (Zendedex.Foundation.WebControls.TextBox)e.Item.FindControl("GeneratePasswordLengthTextBox");
                Zendedex.Foundation.WebControls.TextBox generatePasswordCharacterSetTextBox = (Zendedex.Foundation.WebControls.TextBox)e.Item.FindControl("GeneratePasswordCharacterSetTextBox");

                fieldNameLabel.Text = dataRow["SecretFieldDisplayName"].ToString();
                generatePasswordLengthTextBox.Text = dataRow["GeneratePasswordLength"].ToString();
                // The edit box shows the stored value as it is, so it is empty when no set is
                // stored, not the default message.
                generatePasswordCharacterSetTextBox.Text = dataRow["GeneratePasswordCharacterSet"].ToString();
            }
        }

        private void PasswordFieldsGrid_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            // The new EditItemIndex takes effect only after rebinding, which re-renders that row
            // with its edit template.
            PasswordFieldsGrid.EditItemIndex = e.Item.ItemIndex;
            BindSecretPasswords();
        }

        private void PasswordFieldsGrid_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            ExitEditMode();
        }

        private void PasswordFieldsGrid_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            // DataKeys is indexed by the grid item's position and holds the SecretFieldID values
            // set up in BindSecretPasswords.
            int secretFieldId = (int)PasswordFieldsGrid.DataKeys[e.Item.ItemIndex];

            Zendedex.Foundation.WebControls.TextBox GeneratePasswordLengthTextBox = e.Item.FindControl("GeneratePasswordLengthTextBox") as Zendedex.Foundation.WebControls.TextBox;
            Zendedex.Foundation.WebControls.TextBox GeneratePasswordCharacterSetTextBox = e.Item.FindControl("GeneratePasswordCharacterSetTextBox") as Zendedex.Foundation.WebControls.TextBox;
            BusinessValidator GeneratePasswordLengthTextBoxValidator = e.Item.FindControl("GeneratePasswordLengthBusinessValidator") as BusinessValidator;
            BusinessValidator GeneratePasswordCharacterSetTextBoxValidator = e.Item.FindControl("GeneratePasswordCharacterSetBusinessValidator") as BusinessValidator;

            // Only digits pass, so an empty box, a sign, a space or a decimal point fails. For
            // example "-5", " 12" and "3.5" are rejected here.
            if (!Regex.IsMatch(GeneratePasswordLengthTextBox.Text, @"^[0-9]+$"))
            {
                GeneratePasswordLengthTextBoxValidator.Fail(GetResourceProvider().GetMessage("EnterAValidNumber"));
                return;
            }

            int val;
            int.TryParse(GeneratePasswordLengthTextBox.Text, out val); // a number too long for an int leaves 0, refused below
            // With a maximum of 100, "0" and "101" fail the range check and "100" passes.
            // "99999999999" overflows TryParse, so val is 0 and is refused too.
            int maxPasswordLength = Data.GetEncryptedMaxLength();

            if (val > maxPasswordLength || val < 1)
            {
                GeneratePasswordLengthTextBoxValidator.Fail(string.Format(GetResourceProvider().GetMessage("ValidNumberBetween1AndX"), maxPasswordLength));
                return;
            }

            // For example, a 256-character set is refused and a 255-character set is accepted.
            if (GeneratePasswordCharacterSetTextBox.Text.Length > 255)
            {
                GeneratePasswordCharacterSetTextBoxValidator.Fail(GetResourceProvider().GetMessage("255CharactersOrLess"));
                return;
            }

            // The checks above have passed, so the row's values can now be changed and sent.
            DataRow dataRow = GetPasswordField(secretFieldId);
            dataRow["SecretFieldId"] = secretFieldId;
            // The validated text is stored, not the parsed val, so "007" passed the checks above
            // as 7.
            dataRow["GeneratePasswordLength"] = GeneratePasswordLengthTextBox.Text;
            dataRow["GeneratePasswordCharacterSet"] = GeneratePasswordCharacterSetTextBox.Text;

            // ExitEditMode rebinds from a new GetPasswordFields table, so the grid shows the
            // values just stored.
            GetSecretType().UpdateSecretField(dataRow);
            ExitEditMode();
        }

        private DataRow GetPasswordField(int secretFieldId)
        {
            DataTable table = GetPasswordFields();
            // DataTable.Select with a filter expression returns every matching row. Indexing [0]
            // throws IndexOutOfRangeException when no field has that id.
            return table.Select(string.Format("SecretFieldId = {0}", secretFieldId))[0];
        }

        private void ExitEditMode()
        {
            // -1 leaves no row in edit mode.
            PasswordFieldsGrid.EditItemIndex = -1;
            BindSecretPasswords();
        }

        private void BackButton_Click(object sender, System.EventArgs e)
        {
            // Returns to the edit page of the same secret type.
            Response.Redirect("SecretTypeEdit.aspx?secrettypeid=" + GetSecretTypeId());
        }

    }
}
