<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.LogoutSessionExpired" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<p><fc:Label id="loggedOutMessage" runat="server" /></p>
	<p><a href="login.aspx">Login again</a></p>
</zx:ContentRegion>
</zx:MasterPage>
</form>
