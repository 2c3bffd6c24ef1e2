<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ConfigurationEdit" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="Dialog1" runat="server" Caption="Edit Configuration">
		<table>
			<tr id="AllowRememberMeTableRow" runat="server"><td>Allow Remember Me</td><td><fc:CheckBox id="AllowRememberMeCheckBox" runat="server" /></td></tr>
			<tr><td>Remember Me Timeout</td><td><fc:CheckBox id="AllowRememberMeMinutesCheckBox" runat="server" AutoPostBack="true" Text="Unlimited" />
				<asp:Panel id="AllowRememberMeDayHoursMinutesPanel" runat="server">
					<fc:TextBox id="FromDaysTextBox" runat="server" Columns="4" /> days <fc:BusinessValidator id="FromDaysValidator" runat="server" />
					<fc:TextBox id="FromHoursTextBox" runat="server" Columns="2" /> hours <fc:BusinessValidator id="FromHoursValidator" runat="server" />
					<fc:TextBox id="FromMinutesTextBox" runat="server" Columns="2" /> minutes <fc:BusinessValidator id="FromMinutesValidator" runat="server" />
				</asp:Panel></td></tr>
			<tr id="AllowAutoCompleteTableRow" runat="server"><td>Allow AutoComplete</td><td><fc:CheckBox id="AllowAutoCompleteCheckBox" runat="server" /></td></tr>
			<tr><td>Maximum Login Failures</td><td><fc:TextBox id="MaxLoginFailuresTextBox" runat="server" Columns="4" />
				<fc:NumberValidator id="MaxLoginFailureNumberValidator" runat="server" ControlToValidate="MaxLoginFailuresTextBox" ErrorMessage="Enter a number of login failures." />
				<fc:BusinessValidator id="MaxLoginFailureTextBoxValidator" runat="server" /></td></tr>
			<tr id="SmtpServerTableRow" runat="server"><td>SMTP Server</td><td><fc:TextBox id="SmtpServerTextBox" runat="server" /></td></tr>
			<tr id="FromEmailAddressTableRow" runat="server"><td>From E-mail Address</td><td><fc:TextBox id="FromEmailAddressTextBox" runat="server" /></td></tr>
			<tr id="AllowSoftwareUpdateChecksTableRow" runat="server"><td>Allow Software Update Checks</td><td><fc:CheckBox id="AllowSoftwareUpdateCheckbox" runat="server" /></td></tr>
			<tr id="AllowToolbarWebServiceTableRow" runat="server"><td>Allow Toolbar Web Service</td><td><fc:CheckBox id="AllowToolbarWebServiceCheckbox" runat="server" /></td></tr>
			<tr><td>Logout Timeout</td><td><fc:CheckBox id="AllowLogoutTimeoutCheckBox" runat="server" AutoPostBack="true" /></td></tr>
			<tr id="ConfigurableInMinutesTableRow" runat="server"><td>Timeout in Minutes</td><td><fc:TextBox id="TimeoutMinutesTextBox" runat="server" Columns="4" />
				<fc:NumberValidator id="TimeoutMinutesNumberValidator" runat="server" ControlToValidate="TimeoutMinutesTextBox" ErrorMessage="Enter the timeout in minutes." />
				<fc:BusinessValidator id="TimeoutMinutesValidator" runat="server" /></td></tr>
			<tr id="ForceHttpsTableRow" runat="server"><td>Force HTTPS</td><td><fc:CheckBox id="ForceHttpsCheckBox" runat="server" /><asp:Literal id="ForceHttpsMessageLiteral" runat="server" /></td></tr>
			<tr><td>Force Password Masking</td><td><fc:CheckBox id="ForcePasswordMaskingCheckBox" runat="server" /></td></tr>
			<tr><td>Passwords Require Symbols</td><td><fc:CheckBox id="RequireSymbolsCheckBox" runat="server" /></td></tr>
			<tr><td>Passwords Require Lowercase</td><td><fc:CheckBox id="RequireLowercaseCheckBox" runat="server" /></td></tr>
			<tr><td>Passwords Require Uppercase</td><td><fc:CheckBox id="RequireUppercaseCheckBox" runat="server" /></td></tr>
			<tr><td>Passwords Require Numbers</td><td><fc:CheckBox id="RequireNumbersCheckBox" runat="server" /></td></tr>
			<tr><td>Minimum Password Length</td><td><fc:CheckBox id="RequireMinLengthCheckBox" runat="server" />
				<fc:Label id="MinLengthLabel" runat="server" Text="characters:" /> <fc:TextBox id="MinLengthTextBox" runat="server" Columns="4" />
				<fc:RegularExpressionValidator id="MinLengthValidator" runat="server" ControlToValidate="MinLengthTextBox" ValidationExpression="\d{1,4}" ErrorMessage="Enter the minimum length as a number." /></td></tr>
		</table>
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
