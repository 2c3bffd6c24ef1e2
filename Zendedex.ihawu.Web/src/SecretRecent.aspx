<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretRecent" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SecretRecentDialog" runat="server" Caption="Recently Viewed Secrets">
		<fc:DataGrid id="RecentSecretsDataGrid" runat="server" AllowPaging="false" AllowSorting="false" ItemsName="recently viewed secrets">
			<Columns>
				<asp:TemplateColumn HeaderText="Secret"><ItemTemplate><fc:HyperLink id="SecretNameHyperlink" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Template"><ItemTemplate><fc:Label id="SecretTypeLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Created"><ItemTemplate><fc:Label id="CreatedLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
