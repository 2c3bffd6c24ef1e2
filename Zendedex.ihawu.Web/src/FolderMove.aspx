<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.FolderMove" %>
<%@ Register TagPrefix="uc" TagName="FolderTreeView" Src="~/usercontrols/FolderTreeView.ascx" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="MoveFolderDialog" runat="server">
		<fc:RadioButton id="MoveToTopLevelRadioButton" runat="server" GroupName="MoveTo" Text="Move to the top level" Checked="true" /><br />
		<fc:RadioButton id="MoveToSpecifiedFolderRadioButton" runat="server" GroupName="MoveTo" Text="Move into the folder selected below" />
		<uc:FolderTreeView id="FoldersTreeView" runat="server" />
		<fc:BusinessValidator id="SelectFolderValidator" runat="server" />
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
