/*
 * Shows the current user's preferences and language as a read-only list, bound only on the first
 * request. Each preference shows a tick or an empty box depending on whether the user has it,
 * along with localized text keyed by its code. The buttons lead back to the profile or to the edit
 * page.
 */
using System;
using System.Web.UI.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	public class MyProfilePreferences : PageBase
	{
		protected Repeater yesNoOptionsRepeater;
		protected Zendedex.Foundation.WebControls.Button BackButton;
		protected Zendedex.Foundation.WebControls.Button EditButton;
		protected MasterPage masterPage;
		protected Label UserLanguageLabel;
		protected Literal LanguageLiteral;

		private void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				BindRepeater();
				BindLanguage();
			}
		}

		private void BindLanguage()
		{
			var userLcid = Global.GetCurrentUser().UserLcid;

			// Nulls.Numeric means no language was chosen, so a message about the browser language
			// is shown. Otherwise the culture's native name is shown; for example, LCID 1036 gives
			// "français".
			if (userLcid == Nulls.Numeric)
			{
				UserLanguageLabel.Text = GetResourceProvider().GetMessage("BrowserLanguage");
			}
			else
			{
				UserLanguageLabel.Text = new System.Globalization.CultureInfo(userLcid).NativeName;
			}
		}

		private void BindRepeater()
		{
			yesNoOptionsRepeater.DataSource = Preference.GetAll();
			yesNoOptionsRepeater.DataBind();
		}

		#region Control Events

		private void yesNoOptionsRepeater_ItemDataBound(Object sender, RepeaterItemEventArgs e)
		{
			// Only items with a data item are filled, so a template item without one is left
			// untouched.
			if (e.Item.DataItem != null)
			{
				var yesNoImage = (Image) e.Item.FindControl("Enabled");
				var itemTextLabel = (Label) e.Item.FindControl("ItemText");
				var pref = (Preference) e.Item.DataItem;

				if (Global.GetCurrentUser().HasPreference(pref.Id))
				{
					yesNoImage.ImageUrl = "~/images/tick.gif";
				}
				else
				{
					yesNoImage.ImageUrl = "~/images/empty_box.gif";
				}

				itemTextLabel.Text = GetResourceProvider().GetMessage(pref.PreferenceCode);
			}
		}

		private void BackButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("MyProfile.aspx");
		}

		private void EditButton_Click(object sender, EventArgs e)
		{
			Response.Redirect(@"MyProfilePreferencesEdit.aspx");
		}

		#endregion

		#region Web Form Designer Generated Code

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			yesNoOptionsRepeater.ItemDataBound += yesNoOptionsRepeater_ItemDataBound;

			Load += Page_Load;
			BackButton.Click += BackButton_Click;
			EditButton.Click += EditButton_Click;
		}

		#endregion
	}
}
