<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretOutOfSyncPasswords" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SecretOutOfSyncPasswordsDialog" runat="server" Caption="Out of Sync Passwords">
		<fc:DataGrid id="OutOfSyncPasswordDataGrid" runat="server" ItemsName="out of sync secrets">
			<Columns>
				<asp:TemplateColumn HeaderText="Secret" SortExpression="SecretName"><ItemTemplate><fc:HyperLink id="SecretNameHyperlink" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Template" SortExpression="SecretTypeName"><ItemTemplate><fc:Label id="SecretTypeLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Since" SortExpression="ExpirationDate"><ItemTemplate><fc:Label id="ExpiredLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
