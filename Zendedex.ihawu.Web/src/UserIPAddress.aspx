<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.UserIPAddress" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="UserIPAddressDialog" runat="server" Caption="IP Address Restrictions">
		<p>The user may log in only from the ticked ranges; with none ticked, from anywhere.</p>
		<asp:DataGrid id="IPAddressRestrictionDataGrid" runat="server" AutoGenerateColumns="false" CssClass="DataGrid">
			<HeaderStyle CssClass="DataGridHeader" />
			<Columns>
				<asp:TemplateColumn><ItemTemplate><asp:CheckBox id="IPAddressRangeCheckBox" runat="server" /><asp:Label id="HiddenRangeId" runat="server" Visible="false" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Name"><ItemTemplate><asp:Label id="IPAddressRangeNameLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Start IP"><ItemTemplate><asp:Label id="IPAddressRangeStartLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="End IP"><ItemTemplate><asp:Label id="IPAddressRangeEndLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</asp:DataGrid>
		<asp:Button id="SaveButton" runat="server" Text="Save" />
		<asp:Button id="CancelButton" runat="server" Text="Cancel" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
