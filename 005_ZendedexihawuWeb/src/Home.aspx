<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.PageBase" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<h3>Home</h3>
</zx:ContentRegion>
</zx:MasterPage>
</form>
