<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.secretusercontrols.SecretShareView" %>
<cc:NewDialog id="SharedWithDialog" runat="server" Caption="Shared With">
	<fc:DataGrid id="SecretPermissionViewDataGrid" runat="server" ItemsName="users or groups">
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
<cc:NewDialog id="UnauthorizedDialog" runat="server" Caption="Access Denied" Visible="false">
	<p>You do not have access to this secret.</p>
	<fc:Button id="UnauthorizedBackButton" runat="server" Text="Back" />
</cc:NewDialog>
