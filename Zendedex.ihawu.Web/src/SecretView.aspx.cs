/*
 * Shows one secret and lets the user edit it, create it, share it, or open its history. The
 * secret's id, or the type id for a new secret, comes from the query string in OnInit. On every
 * request OnInit also loads the repeater user control that displays the secret's fields. Edit mode
 * is kept in view state. Edit, Cancel and Save change it and rebind, and PreRender then sets the
 * buttons, panels and links from the final mode. A missing secret shows the unauthorized dialog
 * instead of the secret. Saving checks the type's name pattern and a non-blank name before the
 * fields from the repeater are written back and saved.
 */
namespace Zendedex.ihawu.Web
{
	using System;
	using System.Text.RegularExpressions;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using Zendedex.Foundation.WebControls;
	using Zendedex.ihawu.Business;
	using Zendedex.ihawu.Web.customcontrols;
	using Zendedex.ihawu.Web.secretusercontrols;
		
	/// <summary>
	///		Summary description for SecretView.
	/// </summary>
	public class SecretView : SecretPageBase
	{
		protected System.Web.UI.WebControls.PlaceHolder SecretItemControl;
		protected Zendedex.Foundation.WebControls.Button BackToSearchResultsButton;
		protected Zendedex.Foundation.WebControls.Button EditSecretButton;
		protected Zendedex.Foundation.WebControls.Button CancelEditButton;
		protected Zendedex.Foundation.WebControls.Button SaveEditButton;
		protected Zendedex.Foundation.WebControls.Button ViewHistoryButton;
		protected System.Web.UI.WebControls.Panel BackOrEditButtonsPanel;
		protected System.Web.UI.WebControls.Panel SaveOrCancelButtonsPanel;
		protected MasterPage masterPage;
		protected Zendedex.Foundation.WebControls.TextBox SecretNameTextBox;
		protected Zendedex.Foundation.WebControls.RequiredFieldValidator SecretNameRequiredFieldValidator;
		/// <summary>
		/// Set in AddSecretControlToPage to the loaded repeater; BindSecret and DoSave reach the
		/// secret's fields only through it.
		/// </summary>
		protected ISecretDisplayControl currentSecretControl;
		protected FieldLabel SecretNameFieldLabel;
		private SecretType _currentSecretType = null;
		/// <summary>
		/// Looked up on first use and kept for the rest of this page instance; it needs
		/// GetCurrentSecret to return a secret.
		/// </summary>
		public SecretType CurrentSecretType
		{
			get
			{
				if (_currentSecretType == null)
				{
					_currentSecretType = Zendedex.ihawu.Business.SecretType.Get(GetCurrentSecret().SecretTypeID);
				}
				return _currentSecretType;
			}
		}


		
		protected FieldLabel SecretFolderFieldLabel;
		protected FieldLabel ExpirationDaysFieldLabel;
		protected Zendedex.Foundation.WebControls.Label ExpirationDaysLabel;
		protected Zendedex.Foundation.WebControls.Button ShareButton;
		protected System.Web.UI.WebControls.Image Image1;
		protected Zendedex.Foundation.WebControls.Button SaveAndShareButton;
		protected BusinessValidator NameRequiredBusinessValidator;
		protected NewDialog UnauthorizedDialog;
		protected NewDialog SecretViewDialog;
		protected Zendedex.Foundation.WebControls.Button UnauthorizedBackButton;
		public HtmlGenericControl SecretFieldDescription;
		protected Zendedex.Foundation.WebControls.DropDownList SecretFolderDropDown;
		protected BusinessValidator SecretNamePatternBusinessValidator;
		protected Zendedex.Foundation.WebControls.CheckBox SecretFavoriteCheckBox;
		protected ReadOnlyCheckBox AutoChangeCheckBox;
		protected HtmlTableRow FavoriteTableRow;
		protected global::Zendedex.Foundation.WebControls.HyperLink ViewSecretNameHistoryLink;
		protected HtmlTableRow ExpirationDaysRow;
		protected HtmlTableRow AutoChangeTableRow;

		private void Page_Load(object sender, System.EventArgs e)
		{	
			Secret secret = GetCurrentSecret();

			// For a new secret (type id given, no saved secret) on its first request this is
			// false; PreRender sets the same condition again and also requires name history on the
			// type.
			ViewSecretNameHistoryLink.Visible = EditMode || (!Page.IsPostBack && !NewMode);

			// The name is limited to the largest length the data layer can store once encrypted.
			SecretNameTextBox.MaxLength = Zendedex.ihawu.Business.Data.GetEncryptedMaxLength();

			if (!IsPostBack)
			{
				SecretViewDialog.Visible = true;
				UnauthorizedDialog.Visible = false;
				// A null secret shows only the unauthorized dialog; returning here skips every
				// bind, and PreRender also skips its secret-dependent part.
				if (secret == null)
				{
					SecretViewDialog.Visible = false;
					UnauthorizedDialog.Visible = true;
					return;
				}

				// A new, unsaved secret has id 0 and so records no view.
				if (secret.Id != 0)
				{
					Secret.AddAuditView(secret.Id);
				}

				// A secrettypeid in the query string means a new secret is being created, so the
				// page opens straight into edit mode, as it does with edit=true.
				EditMode = ((Request.QueryString["edit"] == "true") ? true: false) || (Request.QueryString["secrettypeid"] != null);
				
				BindSecret(secret);
				BindFolders(secret);
				BindFavoriteCheckBox(secret);
				SecretNameTextBox.Text = secret.SecretName;
				string search = Request.QueryString["search"];

				if (search != null && search != "")
				{
					BackToSearchResultsButton.Visible = true;
					// Backslashes are escaped before apostrophes so the search text stays inside
					// the quoted JavaScript string; in the other order the backslash added before
					// each apostrophe would be doubled. For example, O'Brien becomes O\'Brien.
					BackToSearchResultsButton.Attributes.Add("onclick", "location.href='Home.aspx?search="+ search.Replace("\\", "\\\\").Replace("'", "\\'") +"';return false");
				}
			}

			// Favorites need a saved secret, so the row is hidden when the id is 0.
			FavoriteTableRow.Visible = (secret != null && secret.Id > 0);

            // Keyed by this page's client id, so assigning on each request replaces the script
            // block instead of adding a second one.
            ClientScriptBlocks[this.ClientID + "SecretNameTextBoxFocus"] = @"
addOnLoad(function() { var textbox = document.getElementById(""SecretNameTextBox""); if (textbox != null) textbox.focus(); });
";
		}

		private void BindAutoChangeCheckBox(Secret secret)
		{
			// The auto-change option is shown only for types marked PasswordTypeReady; otherwise
			// the check box keeps its current value.
			AutoChangeTableRow.Visible = CurrentSecretType.PasswordTypeReady;
			if (CurrentSecretType.PasswordTypeReady)
			{
				AutoChangeCheckBox.Checked = secret.AutoChangeOnExpiration;
			}
		}

		private void BindFavoriteCheckBox(Secret secret)
		{
			// Favorite status is per user, so it is read for the signed-in user's id.
			SecretFavoriteCheckBox.Checked = secret.GetIsFavorite(Global.GetCurrentUser().Id);
		}

		private void BindFolders(Secret secret)
		{
			SecretFolderDropDown.DataSource = Folder.GetAll();
			SecretFolderDropDown.DataTextField = "FolderName";
			SecretFolderDropDown.DataValueField = "FolderId";
			SecretFolderDropDown.DataBind();
			// The None item is inserted after DataBind so the binding does not replace it; its
			// value "0" matches a secret with no folder, and DoSave turns the selected value back
			// into FolderId.
			SecretFolderDropDown.Items.Insert(0,new ListItem(GetResourceProvider().GetMessage("None"),"0"));
			SecretFolderDropDown.SelectedValue = secret.FolderId.ToString();
		}

		
		private bool EditMode 
		{
			get
			{ 
				// With nothing in view state, Convert.ToBoolean(null) returns false, so a page
				// starts in view mode.
				return Convert.ToBoolean(ViewState["EditMode"]);
			}
			set
			{
				ViewState["EditMode"] = value;
			}
		}

		protected bool NewMode
		{
			get
			{

				// secretid is read before secrettypeid in GetQueryStringParams, so any positive
				// secret id means this is not a new secret.
				return Request.QueryString["secrettypeid"] != null && CurrentSecret == 0;
			}
		}

		/// <summary>
		/// Must run again after every EditMode change, because it is what turns read-only on or off
		/// for the name, the folder and the repeater's fields.
		/// </summary>
		private void BindSecret(Secret secret)
		{
			SecretNameTextBox.ReadOnly = !EditMode;
			SecretFolderDropDown.ReadOnly = !EditMode;
			SecretNameTextBox.CssClass = "SecretViewTextbox";
			currentSecretControl.SetEditMode(EditMode);
			currentSecretControl.BindSecret(secret);
			ViewSecretNameHistoryLink.NavigateUrl = String.Format("~/SecretItemValueHistory.aspx?SecretId={0}",secret.Id); 
			SetExpirationDaysText(CurrentSecretType);
		}

		protected override void OnInit(EventArgs e)
		{
			// The ids are read before the repeater is added and before base.OnInit, so the id
			// properties are already set when later events read them.
			GetQueryStringParams();
			AddSecretControlToPage();
			InitializeComponent();
			base.OnInit(e);
		}

		private void GetQueryStringParams()
		{			
			// Convert.ToInt32 turns a missing parameter into 0, so the code falls through to the
			// type id; a non-numeric value throws.
			int secretId = Convert.ToInt32(Request.QueryString["secretid"]);
			if (secretId > 0)
			{
				CurrentSecret = secretId;
				return;
			}

			int secretType = Convert.ToInt32(Request.QueryString["secrettypeid"]);

			if (secretType > 0)
			{
				// Only reached without a positive secret id; for example,
				// ?secretid=0&secrettypeid=5 sets the type to 5.
				SecretType = secretType;
			}
		}

		private void InitializeComponent()
		{    
			this.BackToSearchResultsButton.Click += new System.EventHandler(this.BackToSearchResultsButton_Click);
			this.EditSecretButton.Click += new System.EventHandler(this.EditSecretButton_Click);
			this.ShareButton.Click += new System.EventHandler(this.ShareButton_Click);
			this.ViewHistoryButton.Click += new System.EventHandler(this.ViewHistoryButton_Click);
			this.SaveEditButton.Click += new System.EventHandler(this.SaveEditButton_Click);
			this.CancelEditButton.Click += new System.EventHandler(this.CancelEditButton_Click);
			this.SaveAndShareButton.Click += new System.EventHandler(this.SaveAndShareButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.SecretView_PreRender);
			this.UnauthorizedBackButton.Click += new System.EventHandler(this.UnauthorizedBackButton_Click);
			this.SecretFavoriteCheckBox.CheckedChanged += new System.EventHandler(this.SecretFavoriteCheckBox_CheckedChanged);
		}

		/// <summary>
		/// Added in OnInit on every request, postbacks included, so the control exists before its
		/// view state and posted values are loaded.
		/// </summary>
		private void AddSecretControlToPage()
		{
			var genericItemRepeater = (GenericItemRepeater)LoadControl("~/secretusercontrols/genericitemrepeater.ascx");
			currentSecretControl = genericItemRepeater;
			// A fixed ID keeps the ids of the repeater's child controls the same on each request,
			// so posted field values reach the right controls.
			genericItemRepeater.ID = "SecretItemDisplay";
			SecretItemControl.Controls.Add(genericItemRepeater);
		}

		private void EditSecretButton_Click(object sender, EventArgs e)
		{
			EditMode = true;
			BindSecret(GetCurrentSecret());
		}

		/// <summary>
		/// Runs after the click handlers, so the layout below reflects any EditMode change they
		/// made during this request.
		/// </summary>
		private void SecretView_PreRender(object sender, System.EventArgs e)
		{
			Secret secret = GetCurrentSecret();
			if (secret != null)
			{
				BindAutoChangeCheckBox(secret);
				SecretViewDialog.Caption = secret.SecretName;
				// Sets the visibility of Page_Load again with this request's edit mode; a type that
				// keeps no name history hides the link even in edit mode.
				ViewSecretNameHistoryLink.Visible = (EditMode || (!Page.IsPostBack && !NewMode)) && (CurrentSecretType.SecretNameHistoryLength > 0); //this applies a hard filter

				// Re-reads the stored value on every render, after any bind, and locks the box
				// outside edit mode.
				AutoChangeCheckBox.Checked = secret.AutoChangeOnExpiration;
				AutoChangeCheckBox.ReadOnly = !EditMode;
			}


	
			if (EditMode)
			{
				BackOrEditButtonsPanel.Visible = false;
				SaveOrCancelButtonsPanel.Visible = true;
				// Save-and-share is offered only while creating a new secret.
				SaveAndShareButton.Visible = NewMode;
				// Hides the expiration row in edit mode, even when SetExpirationDaysText made it
				// visible.
				ExpirationDaysRow.Visible = false;
			}
			else
			{
				SecretNameRequiredFieldValidator.Visible = false;
				BackOrEditButtonsPanel.Visible = true;
				SaveOrCancelButtonsPanel.Visible = false;
				// In view mode the edit button is removed unless the user has write permission on
				// this secret.
				if (!SecretPermission.UserHasPermission(CurrentSecret, Global.GetCurrentUser(), SecretPermission.PermissionType.WriteSecret))
				{
					EditSecretButton.Visible = false;
				}
			}
		}

		private void BackToSearchResultsButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("~/Home.aspx",true);
		}

		private void CancelEditButton_Click(object sender, EventArgs e)
		{
			// A new secret has nothing saved to go back to, so cancelling leaves the page.
			if (NewMode)
			{
				Response.Redirect("~/Home.aspx",true);
			}
			else
			{
				// An existing secret returns to view mode, and rebinding the stored secret drops
				// the edits on screen.
				EditMode = false;
				BindSecret(GetCurrentSecret());
			}
		}

		private void SaveEditButton_Click(object sender, EventArgs e)
		{
			if (IsValid)
			{
				// If DoSave fails a check, EditMode stays true and the rebind below keeps the form
				// editable with the validator message.
				DoSave();
				BindSecret(GetCurrentSecret());
			}
		}

		private bool DoSave()
		{
		    SecretType secretType = Zendedex.ihawu.Business.SecretType.Get(GetCurrentSecret().SecretTypeID);

		    if (secretType == null)
		    {
                // The type is looked up from the current secret's type id; without it there is no
                // name pattern to check against.
                throw new Exception("Could not find Secret Type. " + this.SecretType);
		    }

		    string namePatternErrorMessage = secretType.NamePatternErrorMessage;
		    if (namePatternErrorMessage == null)
		    {
		        namePatternErrorMessage = GetResourceProvider().GetMessage("DefaultNamingPatternMessage");
		    }
		    else
		    {
		        // Line breaks become <br /> so a multi-line message shows on several lines in the
		        // page.
		        namePatternErrorMessage = namePatternErrorMessage.Replace(Environment.NewLine, "<br />"); //fix new line issue
		    }

		    // A null or blank pattern turns the check off. Regex.IsMatch finds a match anywhere in
		    // the name unless the pattern is anchored, so "^[A-Z]" rejects "abc" while "[A-Z]"
		    // accepts "aBc".
		    if (secretType.NamePattern != null && 
                secretType.NamePattern.Trim().Length != 0 &&                 
                !Regex.IsMatch(SecretNameTextBox.Text, secretType.NamePattern))
		    {
                SecretNamePatternBusinessValidator.Fail(namePatternErrorMessage);
                return false;
            }

			// The pattern check runs first, so a blank name can fail on the pattern before it
			// reaches this check.
			if (SecretNameTextBox.Text.Trim().Length == 0)
			{
                NameRequiredBusinessValidator.Fail(GetResourceProvider().GetMessage("EnterSecretName"));
				return false;
			}

		    // The repeater supplies the secret with the field values the user entered; name,
		    // folder and auto-change are then set from this page's own controls.
		    Secret secret = currentSecretControl.GetUpdates();

            if (SecretType > 0) 
            {
                // For a new secret the type comes from the query string type id read in OnInit.
                secret.SecretTypeID = SecretType;
            }

			secret.FolderId = Convert.ToInt32(SecretFolderDropDown.SelectedValue);
			secret.SecretName = SecretNameTextBox.Text;
			secret.AutoChangeOnExpiration = AutoChangeCheckBox.Checked;
			secret.Save();
			// Storing the saved id lets later rebinds and the share redirect refer to this secret,
			// including a secret that was just created.
			CurrentSecret = secret.Id;
			EditMode = false;
			return true;
		}

		private void ShareButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("SecretShareView.aspx?secretid=" + CurrentSecret);
		}

		private void ViewHistoryButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("AuditSecretView.aspx?secretid="+ CurrentSecret);
		}

		private void SaveAndShareButton_Click(object sender, System.EventArgs e)
		{
			// Because of the && the redirect happens only when the save passed its checks.
			if (IsValid && DoSave())
			{
				Response.Redirect("SecretShareEdit.aspx?secretid=" + CurrentSecret);
			}
		}
		
		private void SetExpirationDaysText(SecretType secretType)
		{
			Secret secret = GetCurrentSecret();
			// The row shows only when the type names an expiration field; Nulls.Numeric marks a
			// type without one.
			ExpirationDaysRow.Visible = (secret != null && secretType.ExpirationFieldId != Nulls.Numeric);
			if (secretType.ExpirationFieldId != Nulls.Numeric)
			{
				var nowDate = System.DateTime.Now;
				var secretChangedDate = secret.ExpiredFieldChangedDate;
						// TimeSpan.Days counts whole days only, so 2.9 days elapsed counts as 2.
						var elapsedDifference = nowDate.Subtract(secretChangedDate);
						// Past the limit the label shows how many days ago it expired: with
						// ExpirationDays 30 and 35 days elapsed it reads 5.
						if (elapsedDifference.Days > secretType.ExpirationDays)
						{
                            if ((elapsedDifference.Days - 1) < secretType.ExpirationDays)
                            {
                                ExpirationDaysLabel.Text = GetResourceProvider().GetMessage("ExpiresInOneDayMessage");
                            }
							ExpirationDaysLabel.Text = String.Format(GetResourceProvider().GetMessage("ExpiredDaysAgoMessage"), (elapsedDifference.Days - secretType.ExpirationDays));
						}
						else
						{
							// Otherwise it shows the days left: 30 allowed and 10 elapsed gives
							// 20, and exactly 30 elapsed gives 0.
							ExpirationDaysLabel.Text = String.Format(GetResourceProvider().GetMessage("ExpiresInDaysMessage"), (secretType.ExpirationDays - elapsedDifference.Days));
						}
					
			}
		}


		#region Index

		private void UnauthorizedBackButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Home.aspx",true);
		}

		#endregion

		private void SecretFavoriteCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Applied on the postback right away and for the signed-in user only; the secret's own
			// Save is not involved.
			GetCurrentSecret().SetAsFavorite(SecretFavoriteCheckBox.Checked, Global.GetCurrentUser().Id);
		}

	}
}
