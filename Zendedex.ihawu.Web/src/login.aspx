<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Login" Src="~/usercontrols/Login.ascx" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<uc:Login id="Login" runat="server" />
</zx:ContentRegion>
</zx:MasterPage>
</form>
