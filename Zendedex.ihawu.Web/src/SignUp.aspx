<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SignUp" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SignUpDialog" runat="server" Caption="Sign Up">
		<table>
			<tr><td><fc:FieldLabel id="UserNameFieldLabel" runat="server" Text="User Name" /></td>
				<td><fc:TextBox id="UserNameTextBox" runat="server" MaxLength="255" />
					<fc:RequiredFieldValidator id="UsernameValidator" runat="server" ControlToValidate="UserNameTextBox" ErrorMessage="User name is required." /></td></tr>
			<tr><td><fc:FieldLabel id="EmailFieldLabel" runat="server" Text="E-mail" /></td>
				<td><fc:TextBox id="EmailTextBox" runat="server" MaxLength="255" />
					<fc:RegularExpressionValidator id="EmailExpressionValidator" runat="server" ControlToValidate="EmailTextBox"
						ValidationExpression="[^@\s]+@[^@\s]+\.[^@\s]+" ErrorMessage="Enter a valid e-mail address." /></td></tr>
			<tr><td><fc:FieldLabel id="PasswordFieldLabel" runat="server" Text="Password" /></td>
				<td><fc:TextBox id="PasswordTextBox" runat="server" TextMode="Password" autocomplete="off" />
					<fc:RequiredFieldValidator id="PasswordValidator" runat="server" ControlToValidate="PasswordTextBox" ErrorMessage="Password is required." /></td></tr>
			<tr><td><fc:FieldLabel id="ConfirmPasswordFieldLabel" runat="server" Text="Confirm Password" /></td>
				<td><fc:TextBox id="ConfirmPasswordTextBox" runat="server" TextMode="Password" autocomplete="off" />
					<fc:RequiredFieldValidator id="ConfirmPsswordValidator" runat="server" ControlToValidate="ConfirmPasswordTextBox" ErrorMessage="Confirm the password." /></td></tr>
		</table>
		<uc:Eula id="Eula" runat="server" />
		<fc:CheckBox id="AgreementCheckBox" runat="server" Text="I accept the agreement" />
		<fc:BusinessValidator id="EulaBusinessValidator" runat="server" />
		<fc:BusinessValidator id="MatchingPasswordValidator" runat="server" />
		<fc:Button id="SignUpButton" runat="server" Text="Sign Up" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
