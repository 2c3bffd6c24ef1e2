/*
 * Lets an administrator pick a password type for the secret type named by the secrettypeid query
 * string and map each field of that password type to one of the secret type's fields. On the first
 * request the page fills the password-type drop-down, preselecting the stored type, then binds one
 * repeater row per password-type field, each with a secret-field drop-down preselected from the
 * stored mapping. Picking another type rebinds the rows. Save rejects a secret field chosen twice,
 * rewrites the mappings, stores the type and returns to the secret type edit page. Every
 * secret-field lookup shares one DataTable cached for the request.
 */
namespace Zendedex.ihawu.Web
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Zendedex.ihawu.Business;
    using Zendedex.ihawu.Web.customcontrols;
    using Zendedex.Foundation.WebControls;

    public class SecretTypeEditPasswordChanging : AdministrationBase
    {
        protected Zendedex.Foundation.WebControls.Repeater PasswordTypeFieldsRepeater;
        protected Zendedex.Foundation.WebControls.DropDownList PasswordTypeDropDown;
        protected Zendedex.Foundation.WebControls.Button CancelButton;
        protected Zendedex.Foundation.WebControls.Button SaveButton;
        protected Zendedex.Foundation.WebControls.BusinessValidator PasswordTypeValidator;

        private void Page_Load(object sender, System.EventArgs e)
        { 
            if (!IsPostBack)
            {
                // Order matters: the repeater's fields come from MappedPasswordType, which reads
                // the drop-down's selected item, so the drop-down must be bound and selected
                // first.
                this.BindPasswordTypeDropDown();
                this.BindPasswordFields();
            }          
        }
        
        private void BindPasswordFields()
        {
            // Shows the fields of whichever type is selected right now, since MappedPasswordType
            // is resolved from the drop-down selection.
            PasswordTypeFieldsRepeater.DataSource = MappedPasswordType.GetAllPasswordTypeFields().Rows;
            PasswordTypeFieldsRepeater.DataBind();
        }
        
        private void BindPasswordTypeDropDown()
        {
            PasswordTypeDropDown.DataSource = PasswordType.GetAll();
            PasswordTypeDropDown.DataTextField = "Name";
            PasswordTypeDropDown.DataValueField = "PasswordTypeId";
            PasswordTypeDropDown.DataBind();
            
            // Nulls.Numeric marks a secret type with no stored password type; in that case, or
            // when the stored type no longer loads, the first entry is selected instead.
            if (CurrentSecretType.PasswordTypeId != Nulls.Numeric)
            {
                PasswordType current = PasswordType.Load(CurrentSecretType.PasswordTypeId);
                if (current != null)
                {
                    // Matches the list entry by its display name, not by the PasswordTypeId value.
                    PasswordTypeDropDown.Items.FindByText(current.Name).Selected = true;   
                    return;
                }
            }
            
            // Select the default one
            PasswordTypeDropDown.SelectedIndex = 0;
        }

        /// <summary>
        /// Looks the type up by the drop-down's displayed text on every read, so it always follows
        /// the current selection.
        /// </summary>
        public PasswordType MappedPasswordType
        {
            get
            {
                _mappedPasswordType = PasswordType.GetByName(
                    PasswordTypeDropDown.SelectedItem.Text);
                return _mappedPasswordType;
            }
        }

        /// <summary>
        /// Rereads the query string on each access; without the parameter it yields Nulls.Numeric,
        /// and non-numeric text makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        public int SecretTypeId
        {
            get
            { 
                if (Request.QueryString["secrettypeid"] != null)
                {
                    _secretTypeId = Convert.ToInt32(Request.QueryString["secrettypeid"]);
                    return _secretTypeId;
                }
                return Nulls.Numeric;
            }
        }

        /// <summary>
        /// Loads the secret type once per page instance and reuses it; stays null when the query
        /// string carries no id.
        /// </summary>
        public SecretType CurrentSecretType
        {
            get
            {
                if (_secretType == null && SecretTypeId != Nulls.Numeric)
                {
                    _secretType = SecretType.Get(SecretTypeId);
                }
                return _secretType;
            }
        }
        
        private PasswordType _mappedPasswordType; 
        private SecretType _secretType;
        private int _secretTypeId;

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.PasswordTypeFieldsRepeater.ItemDataBound += new RepeaterItemEventHandler(this.PasswordTypeFieldsRepeater_ItemDataBound);
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            this.PasswordTypeDropDown.SelectedIndexChanged += new System.EventHandler(this.PasswordTypeDropDown_SelectedIndexChanged);
        }
        #endregion
        
        /// <summary>
        /// Cached in HttpContext.Items so every repeater row and the Save handler work on the same
        /// DataTable rows within one request; the next request loads it again.
        /// </summary>
        private DataTable SecretTypeFields
        {
            get
            {
                if (this.Context.Items["SecretTypeFields"] == null)
                {
                    this.Context.Items["SecretTypeFields"] = CurrentSecretType.GetAllSecretFields(CurrentSecretType.TypeID);                        
                }
                return (DataTable)this.Context.Items["SecretTypeFields"];
            }
        }
        
        /// <summary>
        /// Fills one repeater row: a display label, a label holding the PasswordTypeFieldId that
        /// Save parses back, and the secret-field drop-down.
        /// </summary>
        private void PasswordTypeFieldsRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if(e.Item != null)
            {
                DataRow row = (DataRow)e.Item.DataItem;
                
                FieldLabel label = (FieldLabel)e.Item.FindControl("PasswordTypeFieldLabel");
                string passwordTypeName = (string)row["Name"];
                // Capitalize expects a non-empty name; "username" becomes "Username".
                passwordTypeName = Capitalize(passwordTypeName);
                label.Text = passwordTypeName;
                
                FieldLabel passwordTypeFieldId = (FieldLabel)e.Item.FindControl("PasswordTypeFieldIdLabel");
                int id = (int)row["PasswordTypeFieldId"];
                passwordTypeFieldId.Text = id.ToString();
                
                Zendedex.Foundation.WebControls.DropDownList dropDown = (Zendedex.Foundation.WebControls.DropDownList)e.Item.FindControl("SecretTypeFieldDropDown");
                dropDown.DataSource = SecretTypeFields.Rows;
                BindSecretFieldDropDown(row, dropDown);
            }
        }

        /// <summary>
        /// Adds one entry per secret field (display name as text, SecretFieldId as value) and
        /// selects the one whose stored PasswordTypeFieldId equals this row's id; DBNull rows are
        /// unmapped and never match. Example: if "Login" holds PasswordTypeFieldId 3 and this row's
        /// id is 3, "Login" is preselected. With several matches the last one wins.
        /// </summary>
        private void BindSecretFieldDropDown(DataRow row, Zendedex.Foundation.WebControls.DropDownList SecretTypeFieldDropDown)
        {
            // Get the mapped item before adding the items to the dropdown list
            string selectedItem = "";

            foreach (DataRow secretFieldsRow in SecretTypeFields.Rows)
            {
                SecretTypeFieldDropDown.Items.Add(new ListItem((string)secretFieldsRow["SecretFieldDisplayName"], secretFieldsRow["SecretFieldId"].ToString()));

                if (secretFieldsRow["PasswordTypeFieldId"] != DBNull.Value && (int)secretFieldsRow["PasswordTypeFieldId"] == (int)row["PasswordTypeFieldId"])
                {
                    selectedItem = (string)secretFieldsRow["SecretFieldDisplayName"];
                }
            }

            if (selectedItem != "")
            {
                SecretTypeFieldDropDown.Items.FindByText(selectedItem).Selected = true;
            }
        }
        
        /// <summary>
        /// Upper-cases only the first character, using the current culture, and keeps the rest as
        /// is.
        /// </summary>
        private static string Capitalize(string passwordTypeName)
        {
            // Just capitalize the first character in the item we get from the database...
            passwordTypeName = passwordTypeName[0].ToString().ToUpper() + passwordTypeName.Substring(1, passwordTypeName.Length - 1);
            return passwordTypeName;
        }
        
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect(string.Format("~/SecretTypeEdit.aspx?secrettypeid={0}", SecretTypeId));
        }
        
        /// <summary>
        /// Nothing reaches the database until every repeater row passes the duplicate check, so a
        /// rejected save leaves stored mappings untouched; the clearing below only changes this
        /// request's cached table.
        /// </summary>
        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            // Verify that no secret fields are mapped more than once
            Hashtable hash = new Hashtable();
            // A row that is cleared and then chosen again is listed twice and written twice, both
            // times with its final value.
            ArrayList rowsToUpdate = new ArrayList();
            // Earlier mappings are cleared first; the chosen ones are set again below.
            foreach (DataRow secretFieldRow in SecretTypeFields.Rows)
            {
                if (secretFieldRow["PasswordTypeFieldId"] != DBNull.Value)
                {
                    secretFieldRow["PasswordTypeFieldId"] = DBNull.Value;
                    rowsToUpdate.Add(secretFieldRow);
                }
            }
            for (int i = 0; i < PasswordTypeFieldsRepeater.Items.Count; i++)
            {
                RepeaterItem item = PasswordTypeFieldsRepeater.Items[i];
                Zendedex.Foundation.WebControls.DropDownList dropDown = (Zendedex.Foundation.WebControls.DropDownList)item.FindControl("SecretTypeFieldDropDown");
                FieldLabel secretField = (FieldLabel)item.FindControl("PasswordTypeFieldIdLabel");
                
                // The id comes back from the label filled during ItemDataBound; the repeater
                // rebuilds its items from view state on postback.
                int passwordTypeFieldId = int.Parse(secretField.Text);
                
                // This is what user choose on the page
                int secretTypeFieldId = int.Parse(dropDown.SelectedValue);
                
                // Keys are secret field ids: if password-type fields 1 and 2 both pick secret
                // field 7, the second pass finds 7 already present and the save stops with the
                // error message.
                if (hash.ContainsKey(secretTypeFieldId))
                {
                    PasswordTypeValidator.Fail(GetResourceProvider().GetMessage("SameSecretFieldsPasswordMappingErrorMessage"));
                    return;
                }
                
                hash.Add(secretTypeFieldId, passwordTypeFieldId);
                
                // Update the mapping on the chosen secret field row
                DataRow specificRow = SecretTypeFields.Select("SecretFieldId = " + secretTypeFieldId)[0];
                specificRow["PasswordTypeFieldId"] = passwordTypeFieldId;
                rowsToUpdate.Add(specificRow);
            }
            // Save into database
            foreach (DataRow specificRow in rowsToUpdate)
            {
                CurrentSecretType.UpdateSecretField(specificRow);
            }

            // The type and the ready flag are saved only after every field mapping has been
            // written.
            CurrentSecretType.PasswordTypeId = MappedPasswordType.PasswordTypeId;
            CurrentSecretType.PasswordTypeReady = true;
            CurrentSecretType.Save();
            Response.Redirect(string.Format("~/SecretTypeEdit.aspx?secrettypeid={0}", SecretTypeId));
        }

        /// <summary>
        /// The new type's fields start again from the stored mappings, so unsaved choices in the
        /// drop-downs are dropped.
        /// </summary>
        private void PasswordTypeDropDown_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.BindPasswordFields();
        }
    }
}
