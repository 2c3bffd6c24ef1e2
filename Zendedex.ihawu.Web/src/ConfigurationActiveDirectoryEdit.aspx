<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ConfigurationActiveDirectoryEditWebForm" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="ActiveDirectoryDialog" runat="server" Caption="Edit Active Directory">
		<table>
			<tr><td /><td><fc:CheckBox id="ActiveDirectoryEnableCheckBox" runat="server" Text="Enable Active Directory Integration" /></td></tr>
			<tr><td /><td><fc:CheckBox id="AuthenicateAgainstActiveDirectoryCheckBox" runat="server" Text="Authenticate Against Active Directory" /></td></tr>
			<tr><td /><td><fc:CheckBox id="AllowSynchronizationCheckBox" runat="server" Text="Allow Synchronization" AutoPostBack="true" /></td></tr>
			<tr><td><fc:Label id="SynchronizationIntervalLabel" runat="server" Text="Synchronization Interval" /></td>
				<td><fc:TextBox id="SynchronizationDaysTextBox" runat="server" Columns="3" /> <fc:Label id="SynchronizationDaysLabel" runat="server" Text="days" />
					<fc:TextBox id="SynchronizationHoursTextBox" runat="server" Columns="3" /> <fc:Label id="SynchronizationHoursLabel" runat="server" Text="hours" />
					<fc:TextBox id="SynchronizationMinutesTextBox" runat="server" Columns="3" /> <fc:Label id="SynchronizationMinutesLabel" runat="server" Text="minutes" />
					<fc:BusinessValidator id="SynchronizationDaysValidator" runat="server" />
					<fc:BusinessValidator id="SynchronizationHoursValidator" runat="server" />
					<fc:BusinessValidator id="SynchronizationMinutesValidator" runat="server" /></td></tr>
		</table>
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
