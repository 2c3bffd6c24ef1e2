<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.Categories" %>
<%@ Register TagPrefix="uc" TagName="FolderTreeView" Src="~/usercontrols/FolderTreeView.ascx" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="FoldersDialog" runat="server" Caption="Folders">
		<uc:FolderTreeView id="FoldersTreeView" runat="server" />
		<fc:BusinessValidator id="SelectFolderValidator" runat="server" />
		<fc:Button id="CreateNewButton" runat="server" Text="Create New" />
		<fc:Button id="ViewFolderButton" runat="server" Text="View" />
		<fc:Button id="MoveFolderButton" runat="server" Text="Move" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
