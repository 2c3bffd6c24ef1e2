<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ReportsUserAudit" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="Dialog1" runat="server" Caption="User Audit Report">
		<table>
			<tr><td>User</td><td><asp:DropDownList id="UserDropDownList" runat="server" CssClass="DropDownList" />
				<fc:CheckBox id="ShowInactiveUsersCheckBox" runat="server" AutoPostBack="true" Text="Show inactive users" /></td></tr>
			<tr><td>From</td><td><fc:Calendar id="StartingCalendar" runat="server" /></td></tr>
			<tr><td>To</td><td><fc:Calendar id="EndingCalendar" runat="server" /> <fc:BusinessValidator id="FromDateOccuresBeforeToDateValidator" runat="server" /></td></tr>
		</table>
		<fc:Button id="SearchHistoryButton" runat="server" Text="Search" />
		<fc:DataGrid id="SecretHistoryGrid" runat="server" AllowPaging="false" ItemsName="secrets accessed">
			<Columns>
				<asp:TemplateColumn HeaderText="Secret"><ItemTemplate><a id="SecretNameHyperLink" runat="server"><asp:Label id="SecretNameLabel" runat="server" /></a></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Template"><ItemTemplate><asp:Label id="SecretTypeLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:BoundColumn HeaderText="Action" DataField="Action" />
				<asp:BoundColumn HeaderText="Date" DataField="DateRecorded" />
			</Columns>
		</fc:DataGrid>
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
