<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ConfigurationActiveDirectoryWebForm" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="ActiveDirectoryDialog" runat="server" Caption="Active Directory">
		<p id="LicenseNoteParagraph" runat="server" visible="false">Active Directory integration needs an Active Directory add-on license.</p>
		<table>
			<tr><td><fc:FieldLabel id="EnableActiveDirectoryLabel" runat="server" Text="Enable Active Directory Integration" /></td><td><fc:Label id="ActiveDirectoryEnableValueLabel" runat="server" /></td></tr>
			<tr><td><fc:FieldLabel id="AuthenicateAgainstActiveDirectoryLabel" runat="server" Text="Authenticate Against Active Directory" /></td><td><fc:Label id="AuthenicateAgainstActiveDirectoryValueLabel" runat="server" /></td></tr>
			<tr><td>Allow Synchronization</td><td><fc:Label id="AllowSynchronizationValueLabel" runat="server" /></td></tr>
			<tr><td><fc:Label id="SynchronizationIntervalLabel" runat="server" Text="Synchronization Interval" /></td><td><fc:Label id="SynchronizationIntervalValueLabel" runat="server" /></td></tr>
		</table>
		<fc:Button id="EditButton" runat="server" Text="Edit" />
		<fc:Button id="DomainButton" runat="server" Text="Domains" />
		<fc:Button id="EditSynchronizationButton" runat="server" Text="Synchronization" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
	<cc:NewDialog id="SynchronizationMessagesDialog" runat="server" Caption="Synchronization Log">
		<fc:DataGrid id="SynchronizationLogDataGrid" runat="server" ItemsName="messages">
			<Columns>
				<asp:TemplateColumn HeaderText="Date" SortExpression="StatusDateTime">
					<ItemTemplate><fc:Label id="MessageDateLabel" runat="server" /></ItemTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Message" SortExpression="StatusMessage">
					<ItemTemplate><fc:Label id="StatusMessageLabel" runat="server" /></ItemTemplate>
				</asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
