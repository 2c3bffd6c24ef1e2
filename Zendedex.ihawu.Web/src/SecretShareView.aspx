<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretShareView" %>
<%@ Register TagPrefix="uc" TagName="SecretShareView" Src="~/secretusercontrols/SecretShareView.ascx" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<uc:SecretShareView id="SecretShareView1" runat="server" />
</zx:ContentRegion>
</zx:MasterPage>
</form>
