<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.Navigation" %>
<fc:PlaceHolder id="NavigationPlaceHolder" runat="server">
<table class="Navigation">
	<tr>
		<td><a id="HomeHtmlAnchor" runat="server" href="~/Home.aspx">Home</a></td>
		<td id="NavigationMyProfileTableCell" runat="server"><a id="MyProfileHtmlAnchor" runat="server" href="~/MyProfile.aspx">My Profile</a></td>
		<td id="NavigationUsersTableCell" runat="server"><a id="UsersHtmlAnchor" runat="server" href="~/Users.aspx">Users</a></td>
		<td id="NavigationGroupsTableCell" runat="server"><a id="GroupsHtmlAnchor" runat="server" href="~/Groups.aspx">Groups</a></td>
		<td id="NavigationLicensesTableCell" runat="server"><a id="LicensesHtmlAnchor" runat="server" href="~/Licenses.aspx">Licenses</a></td>
		<td id="NavigationConfigurationTableCell" runat="server"><a id="ConfigurationHtmlAnchor" runat="server" href="~/Configuration.aspx">Configuration</a></td>
		<td id="NavigationAdministrationTableCell" runat="server" visible="false"><a id="AdministrationHtmlAnchor" runat="server" href="~/Administration.aspx">Administration</a></td>
		<td id="NavigationHelpTableCell" runat="server"><a id="HelpHtmlAnchor" runat="server" href="~/Help.aspx">Help</a></td>
		<td><a id="LogoutHtmlAnchor" runat="server" href="~/Logout.aspx">Logout</a></td>
		<td><asp:Image id="Image1" runat="server" ImageUrl="~/images/spacer.gif" /> <asp:TextBox id="Search" runat="server" /></td>
	</tr>
</table>
</fc:PlaceHolder>
