/*
 * Lets the current user toggle their preferences, shown as one checkbox per Preference in a
 * repeater, and pick a display language from the installed cultures. On the first request both
 * lists are bound. ItemDataBound sets each checkbox from the user's stored preferences, disables
 * and annotates items that cannot be changed, and tags each checkbox with a PreferenceId
 * attribute. SaveButton_Click reads those attributes back, applies only the differences to the
 * user, stores the chosen LCID, saves once and redirects to MyProfilePreferences.aspx. Cancel
 * redirects without saving.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zendedex.Foundation.Exceptions;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Resource;

namespace Zendedex.ihawu.Web
{
	public class MyProfilePreferencesEdit : PageBase
	{
		protected System.Web.UI.WebControls.Repeater yesNoOptionsRepeater;
		protected Zendedex.Foundation.WebControls.DropDownList LanguageDropDownList;
		protected Zendedex.Foundation.WebControls.Button SaveButton;
		protected Zendedex.Foundation.WebControls.Button CancelButton;
		protected MasterPage masterPage;
		protected System.Web.UI.WebControls.Literal LanguageLiteral;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Binding only on the first request keeps the posted checkbox states and the language
			// selection intact for SaveButton_Click.
			if (!IsPostBack)
			{
				BindRepeater();
				BindLanguages();
			}
		}

		private void BindLanguages()
		{
			CultureInfo[] installedCultures = new ResourceProvider().GetInstalledCultures();
			LanguageDropDownList.DataSource = installedCultures;
			LanguageDropDownList.DataTextField = "NativeName";
			LanguageDropDownList.DataValueField = "LCID";
			LanguageDropDownList.DataBind();
			// The "-1" browser-language entry is inserted after DataBind so the bind does not
			// clear it; it always sits at index 0.
			LanguageDropDownList.Items.Insert(0,new ListItem(GetResourceProvider().GetMessage("BrowserLanguage"),"-1"));
			// The selection matches on the LCID text. A user whose UserLcid is 1033 gets the
			// culture with LCID 1033 selected, and one with -1 gets the browser-language entry.
			LanguageDropDownList.SelectedValue = Global.GetCurrentUser().UserLcid.ToString();

		}

		private void BindRepeater()
		{
			yesNoOptionsRepeater.DataSource = Preference.GetAll();
			yesNoOptionsRepeater.DataBind();
		}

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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.yesNoOptionsRepeater.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.yesNoOptionsRepeater_ItemDataBound);
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);

		}
		#endregion

		/// <summary>
		/// For each preference, applies the email checks if needed, sets the checked state from the
		/// user's stored preferences, handles forced masking, then tags the checkbox and sets its
		/// caption text.
		/// </summary>
		private void yesNoOptionsRepeater_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
			User currentUser = Global.GetCurrentUser();
			bool isEmailAddressEmpty = !currentUser.HasEmailAddress();

			if (e.Item.DataItem != null)
			{
				Zendedex.Foundation.WebControls.CheckBox Enabled = (Zendedex.Foundation.WebControls.CheckBox)e.Item.FindControl("Enabled");
				Zendedex.Foundation.WebControls.Label ItemText = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("ItemText");

				Preference preference = (Preference) e.Item.DataItem;
				// Only the preference with Id 2 goes through the SMTP-server and user-address
				// checks in BindEmailAlertControls.
				if (preference.Id == 2)
				{
					BindEmailAlertControls(e, isEmailAddressEmpty, ItemText, Enabled);
				}

				Enabled.Checked = Global.GetCurrentUser().HasPreference(preference.Id);

				// The checkbox is locked only when the masking preference is already held by the
				// user and the configuration forces masking. If the user does not hold it, the
				// checkbox stays enabled.
				if ((preference.Id == Business.UserManagement.UserPreferences.MaskFieldsMarkedAsPasswords) && ((Enabled.Checked) && (Configuration.Instance.ForcePasswordMasking)))
				{
					Enabled.Enabled = false;
					Literal forceMaskTextLiteral = new Literal();
					forceMaskTextLiteral.Text = "<br><i>(" + GetResourceProvider().GetMessage("MaskPasswordForcedByAdmin") + " - " + GetTextForConfigurationMissing() + ")</i>";
					// The note is placed directly after the ItemText label inside the repeater
					// item.
					e.Item.Controls.AddAt(e.Item.Controls.IndexOf(ItemText) + 1, forceMaskTextLiteral);
				}

				// SaveButton_Click relies on this attribute to map each checkbox back to its
				// preference on postback.
				Enabled.Attributes.Add("PreferenceId",preference.Id.ToString());
				ItemText.Text = GetResourceProvider().GetMessage(preference.PreferenceCode);
			}
		}

		/// <summary>
		/// The two checks are independent, and both can add a note. Each note is inserted directly
		/// after the label, so when both apply the user-address note ends up before the mail-server
		/// note.
		/// </summary>
		private void BindEmailAlertControls(System.Web.UI.WebControls.RepeaterItemEventArgs e, bool isEmailAddressEmpty, Zendedex.Foundation.WebControls.Label itemText, Zendedex.Foundation.WebControls.CheckBox preferenceCheckBox)
		{
			bool isValidEmailServer = Configuration.Instance.HasSmtpServerSet();
			if (!isValidEmailServer)
			{
				preferenceCheckBox.Enabled = false;
				itemText.Enabled = false;
				Literal missingEmailInformationLiteral = new Literal();
				missingEmailInformationLiteral.Text = "<br><i>(" + GetResourceProvider().GetMessage("EmailServerNotConfigured") + " - " + GetTextForConfigurationMissing() + ")</i>";
				e.Item.Controls.AddAt(e.Item.Controls.IndexOf(itemText) + 1, missingEmailInformationLiteral);
			}
			if (isEmailAddressEmpty)
			{
				preferenceCheckBox.Enabled = false;
				itemText.Enabled = false;
				Literal missingEmailInformationLiteral = new Literal();
				missingEmailInformationLiteral.Text = "<br><i>(You do not have an email address configured for your user account - " + GetTextForUserEmailMissing() + ")</i>";
				e.Item.Controls.AddAt(e.Item.Controls.IndexOf(itemText) + 1, missingEmailInformationLiteral);
			}
		}

		private string GetTextForUserEmailMissing()
		{
			User currentUser = Global.GetCurrentUser();
			// Administrators get a link to edit their own account, e.g. UserEdit.aspx?Userid=7 for
			// user 7; everyone else gets the ask-administrator message.
			if (currentUser.IsAdministrator())
			{
				return string.Format(@"<a class=hyperlink id=UserEditLink href=""UserEdit.aspx?Userid={0}"">{1}</a>", currentUser.Id, GetClickHereText());
			}
			return GetAskAdministratorText();
		}

		private string GetTextForConfigurationMissing()
		{
			User currentUser = Global.GetCurrentUser();
			// Administrators get a link to ConfigurationEdit.aspx; other users are told to ask an
			// administrator.
			if (currentUser.IsAdministrator())
			{
				return string.Format(@"<a class=hyperlink id=ConfigurationEditLink  href=""ConfigurationEdit.aspx"">{0}</a>", GetClickHereText());
			}
			return GetAskAdministratorText();
		}

		private string GetClickHereText()
		{
			return GetResourceProvider().GetMessage("ClickHere");
		}

		private string GetAskAdministratorText()
		{
			return GetResourceProvider().GetMessage("AskAdministrator");
		}

		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			User user = Global.GetCurrentUser();
			
			// Only real changes are applied: a stored preference that is now unchecked is removed,
			// a missing one that is now checked is added, and unchanged items are left alone.
			foreach (RepeaterItem item in yesNoOptionsRepeater.Items)
			{
				Zendedex.Foundation.WebControls.CheckBox Enabled =(Zendedex.Foundation.WebControls.CheckBox) item.FindControl("Enabled");
				// The attribute must have been set in yesNoOptionsRepeater_ItemDataBound on the
				// first request.
				int PreferenceId = Convert.ToInt32(Enabled.Attributes["PreferenceId"].ToString());

				if (user.HasPreference(PreferenceId) && Enabled.Checked == false)
				{
					user.RemovePreference(PreferenceId);
				}
				else if (!user.HasPreference(PreferenceId) && Enabled.Checked == true)
				{
					user.AddPreference(PreferenceId);
				}
			}

			// The browser-language entry stores -1 as the user's LCID.
			user.UserLcid = Int32.Parse(LanguageDropDownList.SelectedValue);

			// All preference and language changes are saved in one call before leaving the page.
			user.Save();

			RedirectToPreferencePage();
		}

		private void RedirectToPreferencePage()
		{
			Response.Redirect("MyProfilePreferences.aspx");
		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			RedirectToPreferencePage();
		}
	}
}
