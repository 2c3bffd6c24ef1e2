<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ActiveDirectorySynchronization" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SynchronizationDialog" runat="server" Caption="Active Directory Synchronization">
		<p>Domain <fc:DropDownList id="DomainsDropDownList" runat="server" AutoPostBack="true" />
			<fc:Button id="CreateDomainButton" runat="server" Text="Create Domain" Visible="false" /></p>
		<fc:BusinessValidator id="DomainConnectionValidator" runat="server" />
		<table>
			<tr>
				<td><fc:Label id="AvailableLabel" runat="server" Text="Available groups" /><br />
					<fc:ListBox id="AvailableListBox" runat="server" Rows="10" Width="200" /></td>
				<td><fc:Button id="MoveSelectedToSynchronizeButton" runat="server" Text="&gt;" /><br />
					<fc:Button id="MoveAllToSynchronizeButton" runat="server" Text="&gt;&gt;" /><br />
					<fc:Button id="MoveSelectedToAvailableButton" runat="server" Text="&lt;" /><br />
					<fc:Button id="MoveAllToAvailableButton" runat="server" Text="&lt;&lt;" /></td>
				<td>Synchronized groups<br />
					<fc:ListBox id="SynchronizeListBox" runat="server" Rows="10" Width="200" /></td>
			</tr>
		</table>
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
