<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.ChangePassword" %>
<table>
	<tr><td><fc:FieldLabel id="CurrentPasswordLabel" runat="server" Text="Current Password" /></td>
		<td><fc:TextBox id="CurrentPasswordTextBox" runat="server" TextMode="Password" />
			<fc:RequiredFieldValidator id="RequireCurrentPasswordValidator" runat="server" ControlToValidate="CurrentPasswordTextBox" ErrorMessage="Enter your current password." />
			<fc:BusinessValidator id="CurrentPasswordIsInvalid" runat="server" /></td></tr>
	<tr><td><fc:FieldLabel id="NewPasswordFieldLabel" runat="server" Text="New Password" /></td>
		<td><fc:TextBox id="NewPasswordTextBox" runat="server" TextMode="Password" />
			<fc:RequiredFieldValidator id="RequireNewPasswordValidator" runat="server" ControlToValidate="NewPasswordTextBox" ErrorMessage="Enter the new password." />
			<sc:PasswordValidator id="NewPasswordValidator" runat="server" ControlToValidate="NewPasswordTextBox" /></td></tr>
	<tr><td><fc:FieldLabel id="ConfirmFieldLabel" runat="server" Text="Confirm New Password" /></td>
		<td><fc:TextBox id="ConfirmTextBox" runat="server" TextMode="Password" />
			<fc:RequiredFieldValidator id="RequireConfirmNewPasswordValidator" runat="server" ControlToValidate="ConfirmTextBox" ErrorMessage="Confirm the new password." />
			<fc:BusinessValidator id="NewPasswordsMustMatch" runat="server" /></td></tr>
</table>
<fc:Button id="ChangePasswordButton" runat="server" Text="Change Password" />
<fc:Button id="BackButton" runat="server" Text="Back" CausesValidation="false" />
<script type="text/javascript">addOnLoad(function () { focusTextBox('<asp:Literal id="ControlToFocus" runat="server" />'); });</script>
