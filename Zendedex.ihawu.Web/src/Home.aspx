<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.Home" %>
<%@ Register TagPrefix="uc" TagName="SecretGrid" Src="~/usercontrols/SecretGrid.ascx" %>
<%@ Register TagPrefix="uc" TagName="FolderTreeView" Src="~/usercontrols/FolderTreeView.ascx" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:OutOfSyncControl id="OutOfSyncControl1" runat="server" />
	<cc:NewDialog id="HomeFolderDialog" runat="server" Caption="Folders" AllowCollapse="true">
		<uc:FolderTreeView id="FoldersTreeView" runat="server" />
	</cc:NewDialog>
	<cc:NewDialog id="HomeDialog" runat="server" Caption="Secrets">
		<p><a href="SecretRecent.aspx">Recently viewed</a> | <a href="SecretExpired.aspx">Expired</a> | <a href="ReportsUserAudit.aspx">User audit report</a></p>
		<p>New secret: <fc:DropDownList id="SecretTypeDropDownList" runat="server" /> <fc:Button id="CreateSecretButton" runat="server" Text="Create" /></p>
		<uc:SecretGrid id="SecretGrid1" runat="server" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
