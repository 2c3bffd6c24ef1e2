<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ActiveDirectoryDomains" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="DomainsDialog" runat="server" Caption="Active Directory Domains">
		<p id="ActiveDirectoryIntegrationIsOff" runat="server" visible="false">Authentication against Active Directory is off: domain users cannot log in.</p>
		<fc:DataGrid id="DomainsDataGrid" runat="server" ItemsName="domains">
			<Columns>
				<asp:TemplateColumn HeaderText="Domain" SortExpression="DomainName">
					<ItemTemplate><asp:HyperLink id="DomainHyperLink" runat="server" /></ItemTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Enabled" SortExpression="Active">
					<ItemTemplate><fc:Label id="EnabledLabel" runat="server" /></ItemTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Online">
					<ItemTemplate><fc:Label id="OnlineLabel" runat="server" /></ItemTemplate>
				</asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="CreateNewButton" runat="server" Text="Create New" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
