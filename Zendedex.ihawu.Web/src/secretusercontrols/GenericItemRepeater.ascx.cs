/*
 * Shows one record's active flag and its list of item values in a repeater, either as editable
 * text boxes in edit mode or as read-only labels with extra links. OnInit wires the repeater
 * events and Page_Load. BindSecret stores the record's Id and type, builds and fills the active
 * control, and data-binds the items. ItemCreated creates each row's value control and
 * ItemDataBound fills and decorates it. GetUpdates later reads the controls back by repeater index
 * into a loaded or new Secret. Page_Load also registers client script that shows field
 * descriptions and temporarily reveals masked passwords.
 */
namespace Zendedex.ihawu.Web.secretusercontrols
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Zendedex.Foundation.WebControls;
	using Zendedex.ihawu.Business;
	using Zendedex.ihawu.Business.UserManagement;
	using Zendedex.ihawu.Web.usercontrols;
	using System.Web.UI.WebControls.WebParts;
	using System.Text;
	using Label = System.Web.UI.WebControls.Label;
	using PlaceHolder = System.Web.UI.WebControls.PlaceHolder;
	using TextBox = System.Web.UI.WebControls.TextBox;

	public class GenericItemRepeater : SecretControlBase, ISecretDisplayControl
	{
		protected Zendedex.Foundation.WebControls.FieldLabel ActiveLabel;
		protected System.Web.UI.WebControls.PlaceHolder activeControlItem;

		protected System.Web.UI.WebControls.Repeater SecretItemsRepeater;
		protected System.Web.UI.WebControls.PlaceHolder ActivePanel;
		protected Zendedex.Foundation.WebControls.BusinessValidator NoteTextBoxValidator;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Creates the active control on every request so it exists for postback handling.
			// After SetActiveControls has run, the call does nothing.
			AddActiveControls();

            // SetDescriptionText splits its argument at the first '<' into a bold title and a
            // caption below it. For example, "PIN<4 digits" shows "PIN" in bold above "4 digits".
            // An empty argument yields an empty title and caption. The argument is built by
            // CreateJavaScriptStringForDescriptions.
            string client = ((SecretView)Page).SecretFieldDescription.ClientID;
            ((BasePage)Page).ClientScriptBlocks["ChangeDescription"] = "function SetDescriptionText(description)\r\n" +
                "{\r\n" +
            "var splitIndex = description.indexOf('<');\r\n" +
            "var title = description.substr(0,splitIndex);\r\n" +
            "var caption = description.substr(splitIndex+1);\r\n" +
            "var descriptionDiv = document.all ? document.all['" + client + "'] : document.getElementById('" + client + "');\r\n" +
            "descriptionDiv.innerHTML = '<strong>' + title + '</strong>' + '<br />' + caption;\r\n" +
            "}";

			((BasePage)this.Page).ClientScriptBlocks["UnmaskPassword"] = @"
			function UnmaskPassword(labelId, password, callerId)
			{
				var labelSpan = document.all ? document.all[labelId] : document.getElementById(labelId);
				labelSpan.innerHTML = password;
				document.getElementById(callerId).childNodes[0].setAttribute('src', 'images/lock_small_opened.gif');
			}
";
			((BasePage)this.Page).ClientScriptBlocks["MaskPassword"] = @"
			function MaskPassword(labelId, callerId)
			{
				var labelSpan = document.all ? document.all[labelId] : document.getElementById(labelId);
				labelSpan.innerHTML = '**********';
				document.getElementById(callerId).childNodes[0].setAttribute('src', 'images/lock_small.gif');
			}
";
        }

		
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.SecretItemsRepeater.ItemCreated += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.SecretItemsRepeater_ItemCreated);
			this.SecretItemsRepeater.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.SecretItemsRepeater_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region ISecretDisplayControl Members

		/// <summary>
		/// Order matters: AddActiveControls rebuilds the active control for the current EditMode,
		/// because activeDataBound is still false, before SetActiveControls casts it and sets the
		/// flag.
		/// </summary>
		public void BindSecret(Secret secret)
		{
			CurrentSecret = secret.Id;
			SecretType = secret.SecretTypeID;

			AddActiveControls();

			SetActiveControls(secret);

			ActivePanel.Visible = !NewMode;

			// A single row with a null SecretItemId means there are no items to show, so the
			// repeater is left unbound.
			if(secret.SecretItems.Rows.Count == 1 && secret.SecretItems.Rows[0].IsNull("SecretItemId"))
			{
				return;
			}
			SecretItemsRepeater.DataSource = secret.SecretItems;
			SecretItemsRepeater.DataBind();
		}

		#endregion

		protected bool activeDataBound = false;

		/// <summary>
		/// Expects activeControlItem to hold the control that AddActiveControls made for the same
		/// EditMode: a check box in edit mode, otherwise an image.
		/// </summary>
		private void SetActiveControls(Secret secret)
		{
			Trace.Write("Setting active information");
			// Set first so later AddActiveControls calls in this request keep the filled control
			// instead of clearing it.
			activeDataBound = true;

			if ( EditMode )
			{
				Zendedex.Foundation.WebControls.CheckBox activeCheckBox = (Zendedex.Foundation.WebControls.CheckBox)activeControlItem.Controls[0];

				activeCheckBox.Checked = secret.Active;
			}
			else
			{
				HtmlImage activeImage = (HtmlImage) activeControlItem.Controls[0];
				
				if(secret.Active)
				{
					activeImage.Src = "~/images/tick.gif";
				}
				else
				{
					activeImage.Src = "~/images/empty_box.gif";
				}
			}
		}

		/// <summary>
		/// Clears activeControlItem and adds a check box in edit mode or an image otherwise. Once
		/// activeDataBound is set, the call does nothing.
		/// </summary>
		private void AddActiveControls()
		{
			if (activeDataBound)
				return;

			ActiveLabel.Text = "Active";
			
			Trace.Write("Checking Editmode: " + this.EditMode);

			this.activeControlItem.Controls.Clear();

			if ( EditMode )
			{
				Zendedex.Foundation.WebControls.CheckBox checkBox = new Zendedex.Foundation.WebControls.CheckBox();
				checkBox.ID = "ActiveCheckbox";
				this.activeControlItem.Controls.Add(checkBox);
			}
			else
			{
				HtmlImage image = new HtmlImage();
				image.ID = "ActiveImage";
				this.activeControlItem.Controls.Add(image);
			}
		}
        
		/// <summary>
		/// Runs per bound row. The first block fills the value control and its helper controls from
		/// the DataRowView. The second block, for item rows only, connects the strength meter and
		/// password generator to the value control.
		/// </summary>
		private void SecretItemsRepeater_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
            if (e.Item.DataItem != null)
            {

                Label nameLabel = (Label)e.Item.FindControl("item_title");
                HtmlAnchor anchor = (HtmlAnchor)e.Item.FindControl("copyToClipBoardLink");
                PlaceHolder itemValuePlaceHolder = (PlaceHolder)e.Item.FindControl("item_value");

                DataRowView rowView = (DataRowView)e.Item.DataItem;
                string itemName = (string)rowView["SecretFieldDisplayName"];
                nameLabel.Text = itemName;
                // IsNotes drives the multi-line handling below.
                bool isPassword = System.Convert.ToBoolean(rowView["IsPassword"]);
                bool isUrl = System.Convert.ToBoolean(rowView["IsUrl"]);
                bool isBlob = System.Convert.ToBoolean(rowView["IsNotes"]);

                Control control = itemValuePlaceHolder.Controls[0];
                string itemValue = System.Convert.ToString(rowView["ItemValue"]);

                int encryptedMaxLength = Data.GetEncryptedMaxLength();

                PasswordStrength passStrengthMeter = (PasswordStrength)e.Item.FindControl("PasswordStrength1");
                Zendedex.Foundation.WebControls.HyperLink unmaskPasswordLink = e.Item.FindControl("UnMaskPasswordLink") as Zendedex.Foundation.WebControls.HyperLink;
                Zendedex.Foundation.WebControls.HyperLink viewSecretItemHistoryLink = e.Item.FindControl("ViewSecretItemHistoryLink") as Zendedex.Foundation.WebControls.HyperLink;
                passStrengthMeter.Visible = isPassword;
                if (EditMode)
                {
                    TextBox itemValueTextbox = (TextBox)control;
                    // A DBNull or blank description attaches no focus script.
                    string description = rowView["SecretFieldDescription"] == System.DBNull.Value ? string.Empty : rowView["SecretFieldDescription"].ToString();
                    if (description.Trim() != string.Empty)
                    {
                        string concatenatedDescription = CreateJavaScriptStringForDescriptions(itemName, description);
                        itemValueTextbox.Attributes.Add("onfocus", string.Format("SetDescriptionText('{0}')", concatenatedDescription));
                        itemValueTextbox.Attributes.Add("onblur", "SetDescriptionText('');");
                    }

                    // The validator created in ItemCreated gets the same limit as the text box
                    // MaxLength below, plus a message naming the field.
                    Zendedex.Foundation.WebControls.MaxLengthFieldValidator validator = (Zendedex.Foundation.WebControls.MaxLengthFieldValidator)((PlaceHolder)e.Item.FindControl("item_validation")).Controls[0];
                    string errorMessage = string.Format("Please only enter {0} characters or less in \"{1}\".", encryptedMaxLength.ToString(), itemName);
                    validator.ErrorMessage = errorMessage;
                    validator.MaxLength = encryptedMaxLength;

                    if (isBlob)
                    {
                        itemValueTextbox.Text = itemValue.Trim();
                        itemValueTextbox.CssClass = "SecretViewTextbox";
                        itemValueTextbox.TextMode = TextBoxMode.MultiLine;
                        itemValueTextbox.MaxLength = encryptedMaxLength;
                        itemValueTextbox.Rows = 5;
                        itemValueTextbox.Columns = 45;
                        //This is so the contents are stored for client side validation.
                        itemValueTextbox.Attributes["t"] = itemValue;
                    }
                    else
                    {
                        itemValueTextbox.Text = itemValue;
                        itemValueTextbox.CssClass = isPassword ? "SecretPasswordTextbox" : "SecretViewTextbox";
                        itemValueTextbox.MaxLength = encryptedMaxLength;
                        //This is so the contents are stored for client side validation.
                        itemValueTextbox.Attributes["t"] = itemValue;
                    }
                }
                else
                {
                    Label itemValueLabel = (Label)control;

                    // The value is HTML-encoded before any masking, line-break or URL handling
                    // below works on the label text.
                    itemValueLabel.Text = HttpUtility.HtmlEncode(itemValue);

                    if (isPassword && MaskFieldsMarkedAsPasswords())
                    {
                        itemValueLabel.Text = "**********";
                        unmaskPasswordLink.Visible = true;
                        // The revealed value is HTML-encoded and then escaped for a JavaScript
                        // string literal, because it is embedded in the onmousedown handler.
                        string unMaskedValue = Zendedex.ihawu.Business.Escaper.EscapeForJavaScriptUse(HttpUtility.HtmlEncode(itemValue));
                        unmaskPasswordLink.Attributes.Add("onmousedown", "UnmaskPassword('" + itemValueLabel.ClientID + "','" + unMaskedValue + "', this.id)");
                        unmaskPasswordLink.Attributes.Add("onmouseup", "MaskPassword('" + itemValueLabel.ClientID + "', this.id)");
                        unmaskPasswordLink.Attributes.Add("onmouseout", "MaskPassword('" + itemValueLabel.ClientID + "', this.id)");
                    }

                    if (isBlob)
                    {
                        // Runs after encoding, so the inserted <br /> tags stay as markup while
                        // the value's own text stays encoded.
                        itemValueLabel.Text = itemValueLabel.Text.Replace( Environment.NewLine, "<br />" );
                    }

                    // Links only values whose scheme is not javascript, vbscript or data; the link takes
                    // the plain value, which HyperLink encodes itself.
                    if (isUrl && !HasScriptScheme(itemValueLabel.Text))
                    {
                        // Index 1 is the hidden hyperlink that ItemCreated adds after the label.
                        Zendedex.Foundation.WebControls.HyperLink hyperLink = (Zendedex.Foundation.WebControls.HyperLink)itemValuePlaceHolder.Controls[1];
                        hyperLink.Text = itemValue;
                        hyperLink.Visible = true;
                        hyperLink.NavigateUrl = itemValue;
                        hyperLink.Target = "_blank";
                        itemValueLabel.Visible = false;
                    }

                    // The history link is set up only when SecretItemId holds an int, and it is
                    // shown only when HistoryLength is above zero.
                    if (rowView["SecretItemId"].GetType() == typeof(int))
                    {
                        int secretItemId = (int)rowView["SecretItemId"];
                        viewSecretItemHistoryLink.Visible = (int)rowView["HistoryLength"] > 0;
                        viewSecretItemHistoryLink.NavigateUrl = string.Format(@"~/SecretItemValueHistory.aspx?SecretItemId={0}", secretItemId);
                    }

                    // Line breaks are replaced by the two-character escapes \r\n, so a multi-line
                    // value stays a single-line JavaScript string.
                    anchor.Attributes.Add("onClick", "copyToClipboard('" + Escaper.EscapeForJavaScriptUse(itemValue).Replace( Environment.NewLine, "\\r\\n" ) + "');return false;");
                    anchor.Visible = true;
                    itemValueLabel.Attributes["t"] = itemValue;

                    // passwordStrength
                    bool hasVal = (itemValue != null) && (itemValue.Length > 0);
                    // In view mode the meter is shown only for a non-empty password. In edit mode
                    // it follows isPassword alone.
                    passStrengthMeter.Visible = isPassword ? hasVal : false;
                }

                GeneratePassword generatePasswordButton = (GeneratePassword)e.Item.FindControl("GeneratePassword1");
                // The generator is shown only for password fields in edit mode; its length and
                // character set come from the row.
                generatePasswordButton.Visible = EditMode ? isPassword : false;

                if (isPassword)
                {
                    generatePasswordButton.GeneratePasswordLength = Convert.ToInt32(rowView["GeneratePasswordLength"]);
                    generatePasswordButton.GeneratePasswordCharacterSet = Convert.ToString(rowView["GeneratePasswordCharacterSet"]);
                }
            }

			if (e.Item.ItemType == ListItemType.Item ||e.Item.ItemType == ListItemType.AlternatingItem)
			{
				PlaceHolder itemValuePlaceHolder = (PlaceHolder)e.Item.FindControl("item_value");

				WebControl itemValueControl = (WebControl)itemValuePlaceHolder.Controls[0];
								
				PasswordStrength passStrengthMeter = (PasswordStrength)e.Item.FindControl("PasswordStrength1");

				GeneratePassword generatePasswordButton = (GeneratePassword)e.Item.FindControl("GeneratePassword1");

				if (passStrengthMeter.Visible)
				{
					passStrengthMeter.TextToEvaluate = itemValueControl.Attributes["t"];
					passStrengthMeter.Control = itemValueControl;
				}

				if (generatePasswordButton.Visible)
				{
					// The button is visible only in edit mode, where the value control is the text
					// box from ItemCreated, so the cast holds.
					generatePasswordButton.Control = (TextBox)itemValueControl;
				}
			}


		}

        private static bool HasScriptScheme(string url)
        {
            StringBuilder compact = new StringBuilder();
            foreach (char c in url)
            {
                if (c > ' ')
                {
                    compact.Append(c);
                }
            }
            string value = compact.ToString();
            int colon = value.IndexOf(':');
            if (colon < 0)
            {
                return false;
            }
            string scheme = value.Substring(0, colon).ToLowerInvariant();
            return scheme == "javascript" || scheme == "vbscript" || scheme == "data";
        }

        /// <summary>
        /// Reads the masking preference of the current user on each call.
        /// </summary>
        private static bool MaskFieldsMarkedAsPasswords()
        {
            return Global.GetCurrentUser().HasPreference(UserPreferences.MaskFieldsMarkedAsPasswords);
        }

		/// <summary>
		/// Creates the row's value controls with fixed IDs each time items are created, including
		/// on postback. In edit mode this is a text box at index 0 plus a length validator.
		/// Otherwise it is a label at index 0 followed by a hidden hyperlink at index 1.
		/// ItemDataBound and GetUpdates depend on these positions.
		/// </summary>
		private void SecretItemsRepeater_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				PlaceHolder itemValuePlaceHolder = (PlaceHolder)e.Item.FindControl("item_value");

				PlaceHolder itemValidationPlaceHolder = (PlaceHolder)e.Item.FindControl("item_validation");

				WebControl itemValueControl = null;

				if (EditMode)
				{
					Zendedex.ihawu.Web.customcontrols.CounterTextBox textBox = new Zendedex.ihawu.Web.customcontrols.CounterTextBox();
					textBox.ID = "ItemValueTextBox";
					itemValueControl = textBox;
					itemValuePlaceHolder.Controls.Add(itemValueControl);

					MaxLengthFieldValidator validator = new MaxLengthFieldValidator();
					validator.ID = "ItemMaxLengthFieldValidator";
					// The validator refers to the text box by its ID, which is unique within the
					// repeater item.
					validator.ControlToValidate = textBox.ID;
					validator.MaxLength = Data.GetEncryptedMaxLength();
                    
                    itemValidationPlaceHolder.Controls.Add(validator);
				}
				else
				{
					Label itemValueControlLabel = new Label();
					itemValueControlLabel.ID = "ItemValueLabel";
					itemValueControl = itemValueControlLabel;

					Zendedex.Foundation.WebControls.HyperLink hyperLink = new Zendedex.Foundation.WebControls.HyperLink();
					hyperLink.Visible = false;
					hyperLink.ID = "ItemValueHyperLink";
					itemValuePlaceHolder.Controls.Add(itemValueControl);
					itemValuePlaceHolder.Controls.Add(hyperLink);
				}
			}

		}
		

		#region ISecretDisplayControl Members

		public void SetEditMode(bool editMode)
		{
			this.EditMode = editMode;
		}

		/// <summary>
		/// A positive CurrentSecret reloads the stored record, otherwise a new one of the stored
		/// type is created. Each repeater item's value is written into the item row at the same
		/// index, so both lists must be in the same order.
		/// </summary>
		public Secret GetUpdates()
		{
			Secret theSecret = null;
			if (CurrentSecret > 0)
			{
				theSecret = Secret.Load(CurrentSecret);
			}
			else
			{
				theSecret = new Secret();
				theSecret.SecretTypeID = SecretType;
			}

            // Reads the check box that AddActiveControls creates in edit mode.
            theSecret.Active = ((Zendedex.Foundation.WebControls.CheckBox)activeControlItem.Controls[0]).Checked;

			System.Data.DataTable items = theSecret.SecretItems;

			for (int i = 0; i < SecretItemsRepeater.Items.Count; i++)
			{
				System.Web.UI.WebControls.RepeaterItem repeaterItem = this.SecretItemsRepeater.Items[i];

				PlaceHolder itemValuePlaceHolder = (PlaceHolder)repeaterItem.FindControl("item_value");
				Control itemValueControl = itemValuePlaceHolder.Controls[0];

				string itemValue = null;
				if ( EditMode )
				{
					itemValue = ((TextBox)itemValueControl).Text;
				}
				else
				{
					// In view mode the label text is the HTML-encoded and possibly masked value,
					// not the raw stored one.
					itemValue = ((Label)itemValueControl).Text;
				}

				items.Rows[i]["ItemValue"] = itemValue;
			}

			return theSecret;
		}

		#endregion

        /// <summary>
        /// Joins the HTML-encoded, JavaScript-escaped caption and description with a raw '&lt;'.
        /// Encoding turns any '&lt;' inside either part into &amp;lt;, so SetDescriptionText's
        /// first '&lt;' is always this separator.
        /// </summary>
        public static string CreateJavaScriptStringForDescriptions(string caption, string description)
        {
            StringBuilder concatenatedDescription = new StringBuilder();
            concatenatedDescription.Append(Escaper.EscapeForJavaScriptUse(HttpUtility.HtmlEncode(caption)));
            concatenatedDescription.Append("<");
            concatenatedDescription.Append(Escaper.EscapeForJavaScriptUse(HttpUtility.HtmlEncode(description)));
            return (concatenatedDescription.ToString());
        }
	}
}
