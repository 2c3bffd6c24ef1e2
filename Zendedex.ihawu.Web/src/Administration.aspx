<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.AdministrationWebForm" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="Dialog1" runat="server" Caption="Administration">
		<table>
			<tr><td><asp:LinkButton id="UsersLinkButton" runat="server" Text="Users" /></td></tr>
			<tr><td><asp:LinkButton id="GroupsLinkButton" runat="server" Text="Groups" /></td></tr>
			<tr><td><asp:LinkButton id="IPAddressesLinkButton" runat="server" Text="IP Address Ranges" /></td></tr>
			<tr><td><asp:LinkButton id="FoldersLinkButton" runat="server" Text="Folders" /></td></tr>
			<tr><td><asp:LinkButton id="SecretTypeDesignLinkButton" runat="server" Text="Secret Templates" /></td></tr>
			<tr><td><asp:LinkButton id="ConfigurationLinkButton" runat="server" Text="Configuration" /></td></tr>
			<tr id="ActiveDirectoryConfigurationTableRow" runat="server"><td><asp:LinkButton id="ActiveDirectoryConfigurationLinkButton" runat="server" Text="Active Directory" /></td></tr>
			<tr><td><asp:LinkButton id="PasswordChangingLinkButton" runat="server" Text="Remote Password Changing" /></td></tr>
			<tr><td><asp:LinkButton id="LicencesLinkButton" runat="server" Text="Licenses" /></td></tr>
			<tr><td><asp:LinkButton id="ExportLinkButton" runat="server" Text="Export" /></td></tr>
		</table>
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
