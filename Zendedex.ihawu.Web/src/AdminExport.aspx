<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.AdminExport" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="DescriptionDialog" runat="server" Caption="Export Secrets">
		<p>Exports all secrets with their values to a CSV file. Enter your password and the reason for the export.</p>
		Password <fc:TextBox id="PasswordTextBox" runat="server" TextMode="Password" />
		<fc:BusinessValidator id="CorrectPasswordValidator" runat="server" />
		<br />Notes <fc:TextBox id="NotesTextBox" runat="server" TextMode="MultiLine" Rows="3" Columns="50" />
		<br />
		<fc:Button id="ExportButton" runat="server" Text="Export" />
		<fc:Button id="BackButton" runat="server" Text="Back" CausesValidation="false" />
	</cc:NewDialog>
	<cc:NewDialog id="AuditLogDialog" runat="server" Caption="Export Log">
		<fc:DataGrid id="ExportAuditDataGrid" runat="server" ItemsName="exports">
			<Columns>
				<asp:TemplateColumn HeaderText="Date" SortExpression="DateRecorded"><ItemTemplate><fc:Label id="DateRecordedLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="User" SortExpression="DisplayName"><ItemTemplate><fc:Label id="UserLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="IP Address" SortExpression="IpAddress"><ItemTemplate><fc:Label id="IpAddressLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Notes" SortExpression="Notes"><ItemTemplate><fc:Label id="NotesLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
