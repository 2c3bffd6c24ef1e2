<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.MyProfile" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="MyProfileDialog" runat="server" Caption="My Profile">
		<table>
			<tr><td><asp:LinkButton id="PreferencesLinkButton" runat="server" Text="Preferences" /></td></tr>
			<tr id="ChangePasswordTableRow" runat="server"><td><asp:LinkButton id="ChangePasswordLinkButton" runat="server" Text="Change Password" /></td></tr>
			<tr><td><asp:LinkButton id="ImportSecretsLinkButton" runat="server" Text="Import Secrets" /></td></tr>
			<tr><td><fc:HyperLink id="ToolbarDownloadHyperLink1" runat="server" Text="Download the browser toolbar" /></td></tr>
		</table>
		<p>The toolbar fills in your secrets on web pages: <fc:HyperLink id="ToolbarDownloadHyperLink2" runat="server" Text="download" />.</p>
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
