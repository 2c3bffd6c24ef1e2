<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.FolderEdit" %>
<%@ Register TagPrefix="uc" TagName="GroupPermissionGrid" Src="~/usercontrols/GroupPermissionGrid.ascx" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="EditFolderDialog" runat="server">
		<p><fc:FieldLabel id="FolderNameCaptionLabel" runat="server" Text="Folder Name" />
			<fc:TextBox id="FolderNameTextBox" runat="server" MaxLength="255" />
			<fc:RequiredFieldValidator id="FolderNameRequiredValidator" runat="server" ControlToValidate="FolderNameTextBox" ErrorMessage="Enter a folder name." />
			<fc:BusinessValidator id="FolderNameExistsValidator" runat="server" /></p>
		<uc:GroupPermissionGrid id="FolderPermissionDataGrid" runat="server" />
		<fc:Button id="FolderSaveButton" runat="server" Text="Save" />
		<fc:Button id="FolderDeleteButton" runat="server" Text="Delete" CausesValidation="false" />
		<fc:Button id="FolderCancelButton" runat="server" Text="Cancel" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
