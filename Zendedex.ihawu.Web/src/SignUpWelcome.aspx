<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SignUpWelcome" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SignUpWelcomeDialog" runat="server" Caption="Welcome">
		<p>Welcome, <fc:Label id="userNameLabel" runat="server" />. Your organization code is
			<b><fc:Label id="organizationLabel" runat="server" /></b>: enter it with your user name and password to log in.</p>
		<fc:Button id="continueButton" runat="server" Text="Continue" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
