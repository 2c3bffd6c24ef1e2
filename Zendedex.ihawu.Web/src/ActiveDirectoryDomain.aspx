<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ActiveDirectoryDomain" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="DomainDialog" runat="server" Caption="Active Directory Domain">
		<table>
			<tr><td>Domain (server)</td><td><fc:TextBox id="DomainTextBox" runat="server" /></td></tr>
			<tr><td>User name</td><td><fc:TextBox id="UserNameTextBox" runat="server" /></td></tr>
			<tr><td>Password</td><td><cc:PasswordTextBox id="PasswordTextBox" runat="server" /></td></tr>
			<tr><td /><td><fc:CheckBox id="ActiveCheckBox" runat="server" Text="Active" /></td></tr>
		</table>
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
