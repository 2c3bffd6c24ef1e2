<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ConfigurationPasswordChanging" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="PasswordChangingDialog" runat="server" Caption="Remote Password Changing">
		<p id="LicenseNoteParagraph" runat="server" visible="false">Remote password changing needs a remote password changing add-on license.</p>
		<table>
			<tr><td><fc:FieldLabel id="EnablePasswordChangingLabel" runat="server" Text="Enable Remote Password Changing" /></td><td><fc:Label id="EnablePasswordChangingValueLabel" runat="server" /></td></tr>
		</table>
		<fc:Button id="EditButton" runat="server" Text="Edit" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
	<cc:NewDialog id="PasswordChangingLogDialog" runat="server" Caption="Password Changing Log">
		<fc:DataGrid id="PasswordChangeLogDataGrid" runat="server" ItemsName="messages" AllowPaging="false" AllowSorting="false">
			<Columns>
				<asp:TemplateColumn HeaderText="Date">
					<ItemTemplate><fc:Label id="MessageDateLabel" runat="server" /></ItemTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Message">
					<ItemTemplate><fc:Label id="StatusMessageLabel" runat="server" /></ItemTemplate>
				</asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
