<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.Groups" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="GroupsDialog" runat="server" Caption="Groups">
		<fc:DataGrid id="GroupListDataGrid" runat="server" ItemsName="groups">
			<Columns>
				<asp:TemplateColumn HeaderText="Name" SortExpression="Name"><ItemTemplate><fc:HyperLink id="GroupNameLink" runat="server"><fc:Label id="GroupNameLabel" runat="server" /></fc:HyperLink></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Enabled" SortExpression="Enabled"><ItemTemplate><fc:Label id="EnabledLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Created" SortExpression="Created"><ItemTemplate><fc:Label id="CreatedLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="CreateNewGroupButton" runat="server" Text="Create New" />
		<fc:Button id="AdminButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
