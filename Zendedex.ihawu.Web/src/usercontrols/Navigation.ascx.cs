/*
 * Renders the top navigation bar and a search box. The bar is hidden by default and is shown only
 * when the application is installed, the user is authenticated, the page is not the logout page,
 * and a current user is found. Administrators lose the users, groups, configuration and licenses
 * links and get the administration link instead. Text typed into the search box leads to a
 * redirect to the home page with the term.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.usercontrols
{
	public class Navigation : UserControlBase
	{
		protected Zendedex.Foundation.WebControls.PlaceHolder NavigationPlaceHolder;
		protected HtmlAnchor HomeHtmlAnchor;
		protected HtmlAnchor MyProfileHtmlAnchor;
		protected HtmlAnchor UsersHtmlAnchor;
		protected HtmlAnchor GroupsHtmlAnchor;
		protected HtmlAnchor LicensesHtmlAnchor;
		protected HtmlAnchor ConfigurationHtmlAnchor;
		protected HtmlAnchor HelpHtmlAnchor;
		protected HtmlTableCell NavigationUsersTableCell;
		protected HtmlTableCell NavigationGroupsTableCell;
		protected HtmlTableCell NavigationMyProfileTableCell;
		protected HtmlTableCell NavigationLicensesTableCell;
		protected HtmlTableCell NavigationConfigurationTableCell;
		protected HtmlTableCell NavigationAdministrationTableCell;
		protected HtmlTableCell NavigationHelpTableCell;
		protected Image Image1;
		protected TextBox Search;
		protected HtmlAnchor LogoutHtmlAnchor;
		protected HtmlAnchor AdministrationHtmlAnchor;

		private void Page_Load(object sender, EventArgs e)
		{
			// Hidden first on every request, so any failed condition below leaves the bar hidden.
			NavigationPlaceHolder.Visible = false;

			// Key presses call the client function textBoxPostBack with the box's client ID, which
			// is how a search reaches Search_TextChanged.
			Search.Attributes.Add("onkeydown", "textBoxPostBack('" + Search.ClientID + "', event);");

			if (Global.IsInstalled() && User.IsAuthenticated() && !IsLogoutPage())
			{
				var currentUser = Global.GetCurrentUser();

				if (currentUser != null)
				{
					NavigationPlaceHolder.Visible = true;
					HomeHtmlAnchor.Visible = true;

					// For other users, these cells and links keep the visibility set in the
					// markup.
					if (currentUser.IsAdministrator())
					{
						NavigationUsersTableCell.Visible = false;
						UsersHtmlAnchor.Visible = false;
						NavigationGroupsTableCell.Visible = false;
						GroupsHtmlAnchor.Visible = false;
						NavigationConfigurationTableCell.Visible = false;
						ConfigurationHtmlAnchor.Visible = false;
						NavigationLicensesTableCell.Visible = false;
						LicensesHtmlAnchor.Visible = false;
						NavigationAdministrationTableCell.Visible = true;
						AdministrationHtmlAnchor.Visible = true;
					}

					NavigationMyProfileTableCell.Visible = true;
					LogoutHtmlAnchor.Visible = true;
					NavigationHelpTableCell.Visible = true;
					HelpHtmlAnchor.Visible = true;
				}
			}
		}

		private void Search_TextChanged(object sender, EventArgs e)
		{
			var searchStringCandidate = Search.Text;
			// Empty text does nothing; "a b" is encoded by Server.UrlEncode as "a+b" in the
			// redirect.
			if (searchStringCandidate != null && searchStringCandidate.Length > 0)
			{
				Response.Redirect("home.aspx?term=" + Server.UrlEncode(searchStringCandidate));
			}
		}

		#region Web Form Designer Generated Code

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			Load += Page_Load;
			Search.TextChanged += Search_TextChanged;
		}

		#endregion
	}
}
