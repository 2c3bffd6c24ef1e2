<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.GroupEdit" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="GroupEditDialog" runat="server" Caption="Group">
		<table>
			<tr><td><fc:FieldLabel id="GroupNameFieldLabel" runat="server" Text="Name" /></td>
				<td><fc:TextBox id="GroupNameTextBox" runat="server" MaxLength="255" />
					<fc:RequiredFieldValidator id="GroupNameTextBoxValidator" runat="server" ControlToValidate="GroupNameTextBox" ErrorMessage="Enter a group name." /></td></tr>
			<tr><td><fc:FieldLabel id="EnabledFieldLabel" runat="server" Text="Enabled" /></td><td><fc:CheckBox id="EnabledCheckBox" runat="server" Checked="true" /></td></tr>
		</table>
		<table>
			<tr><td>Members<br /><fc:ListBox id="MembersListBox" runat="server" SelectionMode="Multiple" Rows="10" Width="200" /></td>
				<td><fc:Button id="MoveAlltoMembers" runat="server" Text="&lt;&lt;" CausesValidation="false" /><br />
					<fc:Button id="MoveToMembers" runat="server" Text="&lt;" CausesValidation="false" /><br />
					<fc:Button id="RemoveFromMembers" runat="server" Text="&gt;" CausesValidation="false" /><br />
					<fc:Button id="RemoveAllFromMembers" runat="server" Text="&gt;&gt;" CausesValidation="false" /></td>
				<td>Users<br /><fc:ListBox id="AllUsersListBox" runat="server" SelectionMode="Multiple" Rows="10" Width="200" /></td></tr>
		</table>
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
