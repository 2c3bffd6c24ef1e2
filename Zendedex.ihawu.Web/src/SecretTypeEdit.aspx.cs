/*
 * Shows one secret type, picked by the secrettypeid query string, as a header of labels and images
 * above a DataGrid of its fields, and lets an administrator add, edit, delete and reorder those
 * fields. The first request binds everything through BindSecretType. Each grid command handler
 * saves its change through SecretType and then rebinds the grid itself, because postbacks skip the
 * binding in Page_Load. A history length of int.MaxValue means unlimited history throughout, shown
 * as "All" and as a ticked InfiniteHistoryCheckBox. GetSecretType keeps one SecretType per page
 * instance, while several handlers load a fresh one with SecretType.Get.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.Foundation.Configuration;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using System.Data.SqlClient;
using TextBox = System.Web.UI.WebControls.TextBox;
using CheckBox = System.Web.UI.WebControls.CheckBox;

namespace Zendedex.ihawu.Web
{
	public class SecretTypeEdit : AdministrationBase
	{
		#region Form Fields

		protected Zendedex.Foundation.WebControls.Label MessageLabel;
		protected System.Web.UI.WebControls.DataGrid SecretBinderDataGrid;
		protected Zendedex.ihawu.Web.customcontrols.NewDialog  SecretTypeEditDialog;
		protected MasterPage masterPage;
		protected System.Web.UI.WebControls.Label FirstLabel;
		protected System.Web.UI.WebControls.LinkButton ChangeSecretTypeLinkButton;
		protected System.Web.UI.WebControls.Image ActiveImage;
		protected System.Web.UI.WebControls.Image ExpirationEnabledImage;
		protected System.Web.UI.WebControls.Label ActiveLabel;
		protected Zendedex.Foundation.WebControls.Label SecretDescriptionLabel;
		protected System.Web.UI.WebControls.RequiredFieldValidator SecretFieldValidator;
		protected Zendedex.Foundation.WebControls.Button BackButton;
		protected Zendedex.Foundation.WebControls.Button EditPasswordsButton;
		protected Zendedex.Foundation.WebControls.Label SecretMessageLabel;
		protected Zendedex.Foundation.WebControls.Label ExpirationEnabledLabel;
		protected Zendedex.Foundation.WebControls.Label ExpirationDaysLabel;
		protected Zendedex.Foundation.WebControls.Label ExpirationFieldNameLabel;
		protected System.Web.UI.HtmlControls.HtmlTableRow TableRow1;
		protected System.Web.UI.HtmlControls.HtmlTableRow TableRow2;  
        protected Zendedex.Foundation.WebControls.Button EditPasswordChanging;

		#endregion
 
		#region Page Events

		/// <summary>
		/// Binds only on the first request, since on a postback the grid rebuilds its rows from
		/// view state, and rebinding here would discard the posted edit and footer values before
		/// the command handlers read them.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				BindSecretType();
				// Sets MessageLabel.Text a second time, from a separately loaded SecretType, and
				// fills the affected-secrets message.
				DetermineNumberOfSecrets();
			}
		}
        /// <summary>
        /// Runs after the postback's event handlers, so the button's visibility reflects fields
        /// just added, updated or deleted; the fields are queried again on every request, postbacks
        /// included.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            EditPasswordsButton.Visible = HasPasswordFields();
            base.OnPreRender(e);
        }

        /// <summary>
        /// Expiration counts as enabled when ExpirationFieldId differs from the Nulls.Numeric
        /// marker; when disabled, both expiration rows are hidden and no field lookup is made.
        /// </summary>
        private void BindExpirationControls(SecretType type)
		{
			bool expirationEnabled = (type.ExpirationFieldId != Nulls.Numeric);
			FormatImage(ExpirationEnabledImage, expirationEnabled);
			TableRow1.Visible = expirationEnabled;
			TableRow2.Visible = expirationEnabled;
			if(expirationEnabled)
			{
				DataRow field = Data.Provider.SecretFieldGet(type.ExpirationFieldId);
				// If the expiration field no longer exists, the name and days labels keep whatever
				// text they had.
				if(field != null)
				{
					ExpirationFieldNameLabel.Text = (string) field["SecretFieldDisplayName"];
					ExpirationDaysLabel.Text = type.ExpirationDays.ToString();
				}
			}
		}

        private bool HasPasswordFields()
        {
            // DataTable.Select returns the matching rows, so a type with no fields, or none
            // flagged IsPassword, yields false.
            return GetSecretFields().Select("IsPassword = 1").Length > 0;
        }

		private void DetermineNumberOfSecrets()
		{
			int secretTypeId = GetSecretTypeId();

			SecretType secretType = new SecretType();
			// The count shown is the number of rows returned, not a value read from a column.
			DataTable affectedSecrets = secretType.GetTotalAffectedSecrets(secretTypeId);
			int numberOfAffectedSecrets = affectedSecrets.Rows.Count;

			// Set SecretType Name Field in Edit SecretType Dialog and Menu Path
			SecretType type = SecretType.Get(secretTypeId);
			MessageLabel.Text = type.Name;

			// The SecretTypeCount resource text takes the count as {0} and the type name as {1};
			// for example, 3 and "Server" fill both placeholders.
			SecretMessageLabel.Text = string.Format(base.GetResourceProvider().GetMessage("SecretTypeCount"), numberOfAffectedSecrets, type.Name);
		}
		
		private int GetSecretTypeId()
		{
			// Convert.ToInt32 turns a missing parameter (null) into 0 and throws FormatException
			// on non-numeric text.
			return Convert.ToInt32(Request.QueryString["secrettypeid"]);
		}

		#region BindSecretType

		/// <summary>
		/// Fills the header from the cached type, then binds the grid sorted by SortOrder;
		/// EditItemIndex and ShowFooter must be set before this call to take effect, and
		/// DataKeyField makes DataKeys hold each row's SecretFieldId for the delete, update and
		/// move handlers.
		/// </summary>
		private void BindSecretType()
		{
			SecretType type = GetSecretType();

			MessageLabel.Text = type.Name;
			SecretDescriptionLabel.Text = type.SecretTypeDescription;

			FormatImage(ActiveImage, type.Active);

			BindExpirationControls(type);
 
			DataTable secretFields = GetSecretFields();

			DataView secreatView = new DataView(secretFields);
			secreatView.Sort = "SortOrder ASC";

			SecretBinderDataGrid.DataSource = secreatView;
			SecretBinderDataGrid.DataKeyField = "SecretFieldId";
			SecretBinderDataGrid.DataBind();
		}

		/// <summary>
		/// Queries the store on every call; only the SecretType object is cached, not the field
		/// table.
		/// </summary>
		private DataTable GetSecretFields()
		{
			// Get the SecretFields for this SecretType
			return GetSecretType().GetAllSecretFields(GetSecretTypeId());
		}

		#endregion

		#region GetSecretType
		/// <summary>
		/// Lives only as long as this page instance, so it is reloaded on each request.
		/// </summary>
		private SecretType _getSecretTypeCached = null;
		
		private SecretType GetSecretType()
		{
			if (_getSecretTypeCached == null)
			{
				_getSecretTypeCached = SecretType.Get(GetSecretTypeId());
			}
			return _getSecretTypeCached;
		}
		#endregion
	
		#endregion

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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.ChangeSecretTypeLinkButton.Click += new System.EventHandler(this.ChangeSecretTypeLinkButton_Click);
			this.SecretBinderDataGrid.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.SecretBinderDataGrid_ItemCommand);
			this.SecretBinderDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.SecretBinderDataGrid_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
			this.SecretBinderDataGrid.DeleteCommand += new DataGridCommandEventHandler(this.SecretBinderDataGrid_DeleteCommand);
			this.SecretBinderDataGrid.UpdateCommand += new DataGridCommandEventHandler(this.SecretBinderDataGrid_UpdateCommand);
			this.SecretBinderDataGrid.CancelCommand += new DataGridCommandEventHandler(this.SecretBinderDataGrid_CancelCommand);
			this.SecretBinderDataGrid.EditCommand += new DataGridCommandEventHandler(this.SecretBinderDataGrid_EditCommand);
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			this.EditPasswordsButton.Click += new System.EventHandler(this.EditPasswordsButton_Click);
			this.EditPasswordChanging.Click += new System.EventHandler(this.EditPasswordChanging_Click);
		}
		#endregion

		#region DataGrid
		
		#region OnItemDataBound
		/// <summary>
		/// Display rows and the edit row are filled in separate branches; the header and footer
		/// carry no DataItem and are skipped by the first branch.
		/// </summary>
		private void SecretBinderDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Execute the following logic for bound items that are not in edit mode.
			if (e.Item.DataItem != null && e.Item.ItemType != ListItemType.EditItem)
			{
				DataRowView drv = (DataRowView) e.Item.DataItem;	
				
				// Retrieve the Label controls into variable.

				System.Web.UI.WebControls.Label SecretFieldHolderLabel = (System.Web.UI.WebControls.Label)e.Item.FindControl("SecretFieldHolderLabel");
				// Retrieve the value from the bound DataRowView object's Column named SecretFieldDisplayName
				// And set the Text property of the Label control.

				SecretFieldHolderLabel.Text = HttpUtility.HtmlEncode(drv["SecretFieldDisplayName"].ToString());


				System.Web.UI.WebControls.Label lblDescription = (System.Web.UI.WebControls.Label)e.Item.FindControl("FieldDescriptionLabel");
				// The tooltip carries the full description, and the visible text is cut down with
				// Abbreviator.Abbreviate at a length of 30.
				lblDescription.ToolTip = drv["SecretFieldDescription"].ToString();

				lblDescription.Text = HttpUtility.HtmlEncode(Abbreviator.Abbreviate(drv["SecretFieldDescription"].ToString(), 30));

				System.Web.UI.WebControls.Label lblHistoryLength = (System.Web.UI.WebControls.Label)e.Item.FindControl("HistoryLengthLabel");
		

				ImageButton deleteButon = (ImageButton) e.Item.FindControl("DeleteButton1");
				
				// If its not the footer.
				if (deleteButon != null) 
				{
					// Add Javascript confirmation
					deleteButon.Attributes.Add("onclick","return confirm('Are you sure you want to PERMANENTLY delete this field?');");
				} 

				System.Web.UI.WebControls.Image isUrlImage = (System.Web.UI.WebControls.Image)e.Item.FindControl("IsUrlImage");
				isUrlImage.ImageUrl = FormatImage(Convert.ToBoolean(drv["IsUrl"]));

				System.Web.UI.WebControls.Image isPasswordImage = (System.Web.UI.WebControls.Image)e.Item.FindControl("IsPasswordImage");
				isPasswordImage.ImageUrl = FormatImage(Convert.ToBoolean(drv["IsPassword"]));

				System.Web.UI.WebControls.Image isNotesImage = (System.Web.UI.WebControls.Image)e.Item.FindControl("IsNotesImage");
				isNotesImage.ImageUrl = FormatImage(Convert.ToBoolean(drv["IsNotes"]));

				int historyLength = Convert.ToInt32(drv["HistoryLength"]);
				// int.MaxValue marks unlimited history; for example, 5 displays "5" and 2147483647
				// displays "All".
				lblHistoryLength.Text = (historyLength == int.MaxValue) ? "All" : historyLength.ToString();
			}
	
			// Execute the following logic for Edit Mode Items.
			if (e.Item.ItemType == ListItemType.EditItem) 
			{
				// DataItem is used here without a null check, so this branch only works while the
				// grid is being data bound.
				DataRowView drv = (DataRowView) e.Item.DataItem;
	
				// Retrieve the TextBox control.
				TextBox txtSecretField = (TextBox) e.Item.FindControl("SecretFieldTextBox");
				TextBox txtDescription = (TextBox) e.Item.FindControl("FieldDescriptionTextBox");
				TextBox historyLengthTextBox = (TextBox) e.Item.FindControl("HistoryLengthTextBox");

				// Set the Text property of TextBox control.
				txtDescription.ToolTip = drv["SecretFieldDescription"].ToString();
				// The edit box holds the whole description, so saving keeps it.
				txtDescription.Text = drv["SecretFieldDescription"].ToString();

				CheckBox urlCBx = (CheckBox) e.Item.FindControl("IsUrlCheckBox");
				CheckBox isPasswordCheck = (CheckBox) e.Item.FindControl("NewCheckBox");
				CheckBox isNotesCheckBox = (CheckBox)e.Item.FindControl("IsNotesCheckBox");
				CheckBox infiniteHistoryCheckbox = (CheckBox) e.Item.FindControl("InfiniteHistoryCheckBox");
			
				txtSecretField.Text = drv["SecretFieldDisplayName"].ToString();
				urlCBx.Checked = Convert.ToBoolean(drv["IsUrl"]);
				isPasswordCheck.Checked = Convert.ToBoolean(drv["IsPassword"]);
				isNotesCheckBox.Checked = Convert.ToBoolean(drv["IsNotes"]);

				TableCell tableCell1 = (TableCell) e.Item.Controls[1];
	

				int historyLength = Convert.ToInt32(drv["HistoryLength"]);
				historyLengthTextBox.Text = (historyLength.ToString() == "") ? "0" : historyLength.ToString();
				// For unlimited history, the box is ticked and the text box is emptied, so the
				// user never sees the raw int.MaxValue.
				if (historyLength == int.MaxValue)
				{
					infiniteHistoryCheckbox.Checked = true;
					historyLengthTextBox.Text = string.Empty;
				}
				
				// Set this textBox to Disabled if Infinite History Checkbox is checked
				historyLengthTextBox.Enabled = !infiniteHistoryCheckbox.Checked;
				infiniteHistoryCheckbox.Attributes.Add("onclick", string.Format("document.getElementById('{0}').disabled = this.checked;", historyLengthTextBox.ClientID));
				tableCell1.ID = "cancelButton";
			}
		}
		#endregion

		#region EditCommand
		/// <summary>
		/// The footer is hidden so the insert row and the edit row do not show at once; the rebind
		/// is what actually puts the chosen row into edit mode.
		/// </summary>
		private void SecretBinderDataGrid_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Hide SecretTypeDataGrid Footer
			SecretBinderDataGrid.ShowFooter = false;
			// Specify which item to be in edit mode
			SecretBinderDataGrid.EditItemIndex = e.Item.ItemIndex;				
			// Rebind the databound data
			BindSecretType();
		}
		#endregion

		#region ChangeSecretType Event 
		private void ChangeSecretTypeLinkButton_Click(object sender, System.EventArgs e)
		{
			
			int secretTypeId = GetSecretTypeId();
			// Opens the header editor for the same secret type id.
			Response.Redirect("SecretTypeEditHeader.aspx?secrettypeid="+secretTypeId);
		
		}
		#endregion

		#region ItemCommand
		private void SecretBinderDataGrid_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{

			// Keep footer visible after saving new item
			SecretBinderDataGrid.ShowFooter = true;

			if (e.CommandName == "MoveUp")
			{
				// Move commands come from data rows, so the footer branch below never runs for
				// them.
				DoMoveUp(e);
			}
			if (e.CommandName == "MoveDown")
			{
				DoMoveDown(e);
			}
			// Fire when insert button is click on footer.
			// Insert Operation
			if (e.Item.ItemType == ListItemType.Footer)
			{				
				// Only proceed if the footer is valid.
				if(!Page.IsValid)
				{
					return;
				}

				// Retrieve the textbox control of the footer template.
				TextBox txtSecretFieldName = (TextBox)e.Item.FindControl("SecretFieldDisplayFooterTextBox");
				TextBox txthistoryLength = (TextBox) e.Item.FindControl("HistoryLengthTextBox");
				TextBox txtDescription = (TextBox) e.Item.FindControl("FooterFieldDescriptionTextBox");

				CheckBox urlCBx = (CheckBox)e.Item.FindControl("IsUrlFooterCheckBox");
				CheckBox isPasswordCBx = (CheckBox) e.Item.FindControl("PasswordFooterCheckBox");
				CheckBox isNotesCBx = (CheckBox) e.Item.FindControl("IsNotesFooterCheckBox");
				// Find Infinite History checkbox
				CheckBox infiniteHistoryCheckbox = (CheckBox) e.Item.FindControl("InfiniteHistoryCheckBox");

				Zendedex.Foundation.WebControls.RegularExpressionValidator historyLengthValidator = (Zendedex.Foundation.WebControls.RegularExpressionValidator) e.Item.FindControl("HistoryLengthValidator");
				
				// Exit out on blank field name
				string controlName = txtSecretFieldName.Text.Trim();
				if (controlName.Trim().Length == 0)
				{
                    BusinessValidator bcValidator = new BusinessValidator();
					// Adding the validator to Page.Validators lets its failure be reported like
					// the page's other validators.
					Page.Validators.Add(bcValidator);
					bcValidator.Fail("Secret Field Display Name Could not be Empty!");
					return;
				}

				// History length is only checked when unlimited history is not ticked; when
				// ticked, the text box is ignored.
				if (!infiniteHistoryCheckbox.Checked && !ValidateHistoryLength(historyLengthValidator, txthistoryLength.Text))
					return;

				// Retrieve the value entered by the user in the textbox.
				string displayName = txtSecretFieldName.Text;
				string desp = txtDescription.Text;
				int secretTypeId = GetSecretTypeId();

				// Load the SecretType so we can count the SecretFields
				SecretType type = SecretType.Get(secretTypeId);
				
				bool isPassword = isPasswordCBx.Checked;
				bool isUrl = urlCBx.Checked;
				bool isNotes = isNotesCBx.Checked;

				// Builds a detached row from the schema and fills it column by column.
				// SecretFieldName gets the trimmed text and SecretFieldDisplayName the text as
				// typed.
				DataRow secretRow = Schema.SecretItemRowGet();
				
                if (infiniteHistoryCheckbox.Checked)
                {
                    secretRow["HistoryLength"] = int.MaxValue;
                }
                else
                {
				    secretRow["HistoryLength"] = Convert.ToInt32(txthistoryLength.Text);
                }
				
                secretRow["SecretFieldName"] = controlName;
				secretRow["SecretFieldDisplayName"] = displayName;
				// Appends the new field after the existing ones; for example, with 4 fields the
				// new SortOrder is 5.
				secretRow["SortOrder"] = type.GetAllSecretFields(secretTypeId).Rows.Count + 1;
				secretRow["SecretTypeID"] = secretTypeId;
      
				// Set the rest of default properties
				secretRow["Required"] = false;
				// Fields added here always start as not required, encrypted and of type "string",
				// whatever the footer shows.
				secretRow["MustEncrypt"] = true;
				secretRow["DataType"] = "string";
				secretRow["IsPassword"] = isPassword;
				secretRow["IsUrl"] = isUrl;
				secretRow["IsNotes"] = isNotes;
				secretRow["SecretFieldDescription"] = desp;

				// Disable Edit Mode
				SecretBinderDataGrid.EditItemIndex = -1;
				// Insert
				ReBindDataGrid(secretRow);

				// Toggle Image for Password after Insert
				if (e.Item.ItemType == ListItemType.Item)
				{
					ImageButton isPasswordImage = (ImageButton)e.Item.FindControl("IsPasswordImage");
		     
					if (isPassword)
					{ 
						isPasswordImage.ImageUrl = "~/images/empty_box.gif";
					}
				}
			}
		}
		#endregion

		#region RebindDataGrid
		/// <summary>
		/// After inserting
		/// </summary>
		private void ReBindDataGrid(DataRow row)
		{
			int secretTypeId = GetSecretTypeId();

			// Save the secret fields
			SecretType type = new SecretType();
            type.InsertRequiredFields(row);

			// Reload the new SecretType with the new fields
			DataTable secretTypeTable = type.GetAllSecretFields(secretTypeId);

			// Rebind the datagrid with the new SecretType
			DataView secretView = new DataView(secretTypeTable);
			secretView.Sort = "SortOrder";

			SecretBinderDataGrid.DataSource = secretView;
			SecretBinderDataGrid.DataBind();
		}
		#endregion

		#region FormatImage
		/// <summary>
		/// Shared by the header images and the grid's check columns: ticked for true, empty box for
		/// false.
		/// </summary>
		private void FormatImage(System.Web.UI.WebControls.Image image, bool checkMarked)
		{
			image.ImageUrl = FormatImage(checkMarked);
		}

		public string FormatImage(bool checkMarked)
		{
			if (!checkMarked)
			{
				return "~/images/empty_box.gif";
			}
			else
			{
				return "~/images/tick.gif";
			}
		}
        #endregion

        #region DeleteCommand
        /// <summary>
        /// Deletes a SecretField
        /// </summary>
        private void SecretBinderDataGrid_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            // Retrieve the Datakey
            int secretFieldId = (int)SecretBinderDataGrid.DataKeys[e.Item.ItemIndex];

            //  Delete the Link with the specified Datakey
            SecretType type = new SecretType();
            // Deletes by the row's DataKeys id, then BindSecretType reloads the header and the
            // grid from the store.
            type.DeleteSecretField(secretFieldId);

            // Rebind the datagrid with the new SecretType
            BindSecretType();
        }
        #endregion

        /// <summary>
        /// Accepts only text that passes the regex validator, is not blank, and is at most
        /// 2147483646. A false result leaves the validator invalid so its message shows. The length
        /// check rejects text longer than the 10 digits of int.MaxValue before parsing.
        /// Convert.ToInt64 relies on the regex check having let only digits through. int.MaxValue
        /// itself is refused because it is the unlimited marker; for example, "2147483647" passes
        /// the length check, parses to 2147483647, which is greater than 2147483646, and is
        /// rejected, while "2147483646" is accepted.
        /// </summary>
        private bool ValidateHistoryLength(Zendedex.Foundation.WebControls.RegularExpressionValidator historyLengthValidator, string historyLengthString)
        {
            historyLengthValidator.Validate();
            if (!historyLengthValidator.IsValid)
            {
                return false;
            }
            if (historyLengthString.Trim() == "")
            {
                historyLengthValidator.IsValid = false;
                return false;
            }
            if (historyLengthString.Length > (int.MaxValue.ToString()).Length)
            {
                historyLengthValidator.IsValid = false;
                return false;
            }
            long historyLength = Convert.ToInt64(historyLengthString);
            if (historyLength > (int.MaxValue - 1))
            {
                historyLengthValidator.IsValid = false;
                return false;
            }
            else
                return true;
        }

		#region UpdateCommand

		/// <summary>
		/// Copies the edit row's inputs onto the stored field row and saves it. If the history
		/// length fails validation, the handler returns before saving and the row stays in edit
		/// mode. As on insert, the name is trimmed and the display name is not.
		/// </summary>
		private void SecretBinderDataGrid_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Retrieve the secretFieldId for the current row (item) in DataGrid
			int secretFieldId = (int)SecretBinderDataGrid.DataKeys[e.Item.ItemIndex];
     
			// Retrieve the Textbox control for the corresponding row.
			TextBox txtSecretField = (TextBox) e.Item.FindControl("SecretFieldTextBox");
			TextBox txtDescription = (TextBox) e.Item.FindControl("FieldDescriptionTextBox");
			TextBox historyLengthTextBox = (TextBox) e.Item.FindControl("HistoryLengthTextBox");

			CheckBox urlCBx = (CheckBox) e.Item.FindControl("IsUrlCheckBox");
			CheckBox isPasswordCBx = (CheckBox) e.Item.FindControl("NewCheckBox");
			CheckBox infiniteHistoryCheckbox = (CheckBox) e.Item.FindControl("InfiniteHistoryCheckBox");
			CheckBox isNotesCBx = (CheckBox) e.Item.FindControl("IsNotesCheckBox");

			// Retrieve the value entered by the user in same row.
			int secretTypeId = Convert.ToInt32(Request.QueryString["secrettypeid"]);
			bool isPassword = isPasswordCBx.Checked;
			bool isUrl = urlCBx.Checked;
			bool isNotes = isNotesCBx.Checked;

			// Changes are made to the freshly loaded row, so nothing reaches the store unless
			// UpdateSecretField runs below.
			DataRow secretFieldRow = GetSecretField(secretFieldId);
			secretFieldRow["SecretFieldName"] = txtSecretField.Text.Trim();
			secretFieldRow["SecretFieldDisplayName"] = txtSecretField.Text;
			secretFieldRow["IsPassword"] = isPassword;
			secretFieldRow["DataType"] = "string";
			secretFieldRow["IsUrl"] = isUrl;
			secretFieldRow["IsNotes"] = isNotes;
			secretFieldRow["SecretFieldDescription"] = txtDescription.Text.Trim();

			string historyLengthString = historyLengthTextBox.Text;
			
			Zendedex.Foundation.WebControls.RegularExpressionValidator historyLengthValidator = (Zendedex.Foundation.WebControls.RegularExpressionValidator) e.Item.FindControl("HistoryLengthValidator");
			if (!infiniteHistoryCheckbox.Checked && !ValidateHistoryLength(historyLengthValidator, historyLengthString))
				return;

			// A ticked unlimited box stores int.MaxValue; otherwise the text has already passed
			// ValidateHistoryLength, so Convert.ToInt32 cannot overflow.
			secretFieldRow["HistoryLength"] = (infiniteHistoryCheckbox.Checked) ? int.MaxValue :  Convert.ToInt32(historyLengthString);
		
			SecretType type = SecretType.Get(secretTypeId);
			type.UpdateSecretField(secretFieldRow);

			// Disable Edit Mode
			SecretBinderDataGrid.EditItemIndex = -1;
			// Rebind the databound data
			BindSecretType();
		}

		
		#endregion

		#region SecretType Helper methods
		/// <summary>
		/// Returns a SecretField's DataRow
		/// </summary>
		private DataRow GetSecretField(int secretFieldId)
		{
			DataTable secretFieldTable = GetSecretFields();

			// An id that is not among the type's fields gives an empty array, and the [0] index
			// then throws IndexOutOfRangeException.
			DataRow[] secretFieldDataRow = secretFieldTable.Select(string.Format("SecretFieldId = {0}",secretFieldId));
			return secretFieldDataRow[0];
		}

		#endregion

		#region CancelCommand
		/// <summary>
		/// Cancel Event
		/// </summary>
		private void SecretBinderDataGrid_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Discards the edit row's inputs without saving; the rebind restores the stored
			// values.
			SecretBinderDataGrid.EditItemIndex = -1;
			BindSecretType();
		}
		#endregion

		private void DoMoveUp(DataGridCommandEventArgs e)
		{
			int currentIndex = e.Item.ItemIndex;
			// The first row cannot move up. Because the grid is sorted by SortOrder, index 2, for
			// example, swaps with the key at index 1.
			if (currentIndex <= 0) {
				return;
			}
			int currentId = (int)SecretBinderDataGrid.DataKeys[currentIndex];
			int swapWithId = (int)SecretBinderDataGrid.DataKeys[currentIndex-1];
			SwapAndSaveSortOrders(currentId, swapWithId);
		}

		private void DoMoveDown(DataGridCommandEventArgs e)
		{
			int currentIndex = e.Item.ItemIndex;
			// The last row cannot move down; with 4 keys, index 3 gives 4 >= 4 and returns.
			if (currentIndex + 1 >= SecretBinderDataGrid.DataKeys.Count) {
				return;
			}
			int currentId = (int)SecretBinderDataGrid.DataKeys[currentIndex];
			int swapWithId = (int)SecretBinderDataGrid.DataKeys[currentIndex+1];
			SwapAndSaveSortOrders(currentId, swapWithId);
		}

		/// <summary>
		/// Calls EnsureSecretFieldSortOrders before reading the fields, then exchanges the two
		/// rows' SortOrder values and saves both rows. The swap is symmetric, so DoMoveUp can pass
		/// the upper row as idBelow. For example, orders 3 and 4 become 4 and 3.
		/// </summary>
		private void SwapAndSaveSortOrders(int id, int idBelow)
		{
			int secretTypeId = GetSecretTypeId();
			SecretType type = SecretType.Get(secretTypeId);
			type.EnsureSecretFieldSortOrders();

			DataTable fieldTable = type.GetAllSecretFields(secretTypeId);

			DataRow current = fieldTable.Select("secretfieldid="+id)[0];
			DataRow below = fieldTable.Select("secretfieldid="+idBelow)[0];

			int newSortForBelow = Convert.ToInt32(below["sortOrder"]);
			below["SortOrder"] = current["SortOrder"];
			current["SortOrder"] = newSortForBelow;

			SecretType updater = new SecretType();
			updater.UpdateSecretField(current);
			// The two rows are saved in separate calls, then the grid is rebound in the new order.
			updater.UpdateSecretField(below);

			BindSecretType();
		}
		#endregion

		private void BackButton_Click(object sender, System.EventArgs e)
		{
			// Response.Redirect(string) ends the current response, so nothing after it runs.
			Response.Redirect("SecretTypes.aspx");
		}

		private void EditPasswordsButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("SecretTypeEditPasswords.aspx?secrettypeid="+GetSecretTypeId());
		}

		private void EditPasswordChanging_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("SecretTypeEditPasswordChanging.aspx?secrettypeid="+GetSecretTypeId());
		}
	}
}
