<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.UserEdit" %>
<%@ Register TagPrefix="uc" TagName="PasswordStrength" Src="~/secretusercontrols/PasswordStrength.ascx" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="UserEditDialog" runat="server" Caption="User">
		<table>
			<tr><td><fc:FieldLabel id="UserNameFieldLabel" runat="server" Text="User Name" /></td>
				<td><fc:TextBox id="UserNameTextBox" runat="server" MaxLength="255" /><fc:Label id="UserNameLabel" runat="server" /></td></tr>
			<tr><td><fc:FieldLabel id="DisplayNameFieldLabel" runat="server" Text="Display Name" /></td>
				<td><fc:TextBox id="DisplayNameTextBox" runat="server" MaxLength="255" /></td></tr>
			<tr><td><fc:FieldLabel id="EmailAddressFieldLabel" runat="server" Text="E-mail" /></td>
				<td><fc:TextBox id="EmailAddressTextBox" runat="server" MaxLength="255" />
					<fc:RegularExpressionValidator id="EmailAddressExpressionValidator" runat="server" ControlToValidate="EmailAddressTextBox"
						ValidationExpression="[^@\s]+@[^@\s]+\.[^@\s]+" ErrorMessage="Enter a valid e-mail address." /></td></tr>
			<tr id="PasswordTableRow" runat="server"><td><fc:FieldLabel id="PasswordLabel" runat="server" Text="Password" /></td>
				<td><fc:TextBox id="PasswordTextBox" runat="server" TextMode="Password" autocomplete="off" />
					<uc:PasswordStrength id="PasswordStrength1" runat="server" />
					<sc:PasswordValidator id="ChangePasswordValidator" runat="server" ControlToValidate="PasswordTextBox" /></td></tr>
			<tr id="ConfirmPasswordTableRow" runat="server"><td><fc:FieldLabel id="ConfirmLabel" runat="server" Text="Confirm Password" /></td>
				<td><fc:TextBox id="ConfirmTextBox" runat="server" TextMode="Password" autocomplete="off" /></td></tr>
			<tr><td><fc:FieldLabel id="UserTypeFieldLabel" runat="server" Text="User Type" /></td>
				<td><fc:DropDownList id="UserTypeDropDownList" runat="server" /></td></tr>
			<tr id="ActiveDirectoryTableRow" runat="server"><td>Domain</td>
				<td><fc:DropDownList id="DomainDropDownList" runat="server" AutoPostBack="true" />
					<fc:Label id="NoDomainsExistLabel" runat="server" Visible="false" Text="(no Active Directory domains)" /></td></tr>
			<tr><td><fc:FieldLabel id="EnabledLabel" runat="server" Text="Enabled" /></td>
				<td><fc:CheckBox id="EnabledCheckBox" runat="server" /></td></tr>
			<tr><td>Two Factor</td><td><fc:CheckBox id="TwoFactorCheckBox" runat="server" Text="Send a PIN by e-mail at login" /></td></tr>
		</table>
		<fc:BusinessValidator id="BusinessValidator1" runat="server" />
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
