<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretItemValueHistory" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SecretItemValueHistoryDialog" runat="server" Caption="History">
		Secret: <fc:Label id="SecretNameLabel" runat="server" />
		<fc:Label id="SecretFieldNameFieldLabel" runat="server" Text="Field:" /> <fc:Label id="SecretFieldNameLabel" runat="server" />
		<fc:DataGrid id="SecretItemHistoryDataGrid" runat="server" ItemsName="previous values">
			<Columns>
				<asp:TemplateColumn HeaderText="Date" SortExpression="Date"><ItemTemplate><fc:Label id="DateLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Value" SortExpression="NewValue"><ItemTemplate><fc:Label id="NewValueLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
