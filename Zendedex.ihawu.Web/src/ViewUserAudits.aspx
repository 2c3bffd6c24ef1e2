<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ViewUserAudits" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="UserAuditDialog" runat="server" Caption="User Audit">
		<fc:DataGrid id="UserAuditGrid" runat="server" ItemsName="audit entries">
			<Columns>
				<asp:TemplateColumn HeaderText="Action" SortExpression="Action"><ItemTemplate><fc:Label id="ActionLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Date" SortExpression="DateRecorded"><ItemTemplate><fc:Label id="DateRecordedLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="IP Address" SortExpression="IpAddress"><ItemTemplate><fc:Label id="IpAddressLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="By" SortExpression="DisplayName"><ItemTemplate><fc:Label id="UserLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
