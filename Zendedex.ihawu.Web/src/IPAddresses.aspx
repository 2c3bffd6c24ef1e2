<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.IPAddresses" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="IPAddressesDialog" runat="server" Caption="IP Address Ranges">
		<fc:DataGrid id="IPAddressesDataGrid" runat="server" ItemsName="IP address ranges">
			<Columns>
				<asp:TemplateColumn HeaderText="Name" SortExpression="Name"><ItemTemplate><fc:HyperLink id="NameHyperlink" runat="server"><fc:Label id="NameLabel" runat="server" /></fc:HyperLink></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Start IP" SortExpression="StartIP"><ItemTemplate><fc:Label id="StartIPLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="End IP" SortExpression="EndIP"><ItemTemplate><fc:Label id="EndIPLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="CreateNewIPAddressButton" runat="server" Text="Create New" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
