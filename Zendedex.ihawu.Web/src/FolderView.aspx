<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.FolderView" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="ViewFolderDialog" runat="server" Caption="Folder">
		<p>Folder Name <fc:Label id="FolderNameLabel" runat="server" /></p>
		<asp:Label id="SharedWithLabel" runat="server" Text="Shared with:" />
		<fc:DataGrid id="FolderPermissionViewDataGrid" runat="server" ItemsName="permissions">
			<Columns>
				<asp:TemplateColumn HeaderText="User or Group"><ItemTemplate><fc:Label id="GroupNameLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="View"><ItemTemplate><asp:Image id="ReadPermissionImage" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Edit"><ItemTemplate><asp:Image id="WritePermissionImage" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Share"><ItemTemplate><asp:Image id="SharePermissionImage" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="EditButton" runat="server" Text="Edit" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
