<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.NoAccess" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<h3>No Access</h3>
	<p>You do not have access to this page.</p>
	<fc:Button id="ContinueButton" runat="server" Text="Continue" />
</zx:ContentRegion>
</zx:MasterPage>
</form>
