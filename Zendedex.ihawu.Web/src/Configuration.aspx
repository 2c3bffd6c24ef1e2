<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ConfigurationWebForm" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="Dialog1" runat="server" Caption="Configuration">
		<table>
			<tr id="AllowRememberMeTableRow" runat="server"><td>Allow Remember Me</td><td><fc:Label id="AllowRememberMeLabel" runat="server" /></td></tr>
			<tr><td>Remember Me Timeout</td><td><fc:Label id="UnlimitedLabel" runat="server" /></td></tr>
			<tr id="AllowAutoCompleteTableRow" runat="server"><td>Allow AutoComplete</td><td><fc:Label id="AllowAutoCompleteLabel" runat="server" /></td></tr>
			<tr><td>Maximum Login Failures</td><td><fc:Label id="MaximumLoginFailuresLabel" runat="server" /></td></tr>
			<tr id="SmtpServerTableRow" runat="server"><td>SMTP Server</td><td><fc:Label id="SmtpServerLabel" runat="server" /></td></tr>
			<tr id="FromEmailAddressTableRow" runat="server"><td>From E-mail Address</td><td><fc:Label id="FromEmailAddressLabel" runat="server" /></td></tr>
			<tr id="AllowSoftwareUpdateChecksTableRow" runat="server"><td>Allow Software Update Checks</td><td><fc:Label id="AllowSoftwareUpdateChecksLabel" runat="server" /></td></tr>
			<tr id="AllowToolbarWebServiceTableRow" runat="server"><td>Allow Toolbar Web Service</td><td><fc:Label id="AllowToolbarWebServiceLabel" runat="server" /></td></tr>
			<tr><td>Logout Timeout</td><td><fc:Label id="AllowLogoutTimeoutLabel" runat="server" /></td></tr>
			<tr id="ConfigurableInMinutesTableRow" runat="server"><td>Timeout in Minutes</td><td><fc:Label id="ConfigurableInMinutesLabel" runat="server" /></td></tr>
			<tr id="ForceHttpsTableRow" runat="server"><td>Force HTTPS</td><td><fc:Label id="ForceHttpsLabel" runat="server" /></td></tr>
			<tr><td>Force Password Masking</td><td><fc:Label id="ForcePasswordMaskingLabel" runat="server" /></td></tr>
			<tr><td>Passwords Require Symbols</td><td><fc:Label id="RequireSymbolsLabel" runat="server" /></td></tr>
			<tr><td>Passwords Require Lowercase</td><td><fc:Label id="RequireLowercaseLabel" runat="server" /></td></tr>
			<tr><td>Passwords Require Uppercase</td><td><fc:Label id="RequireUppercaseLabel" runat="server" /></td></tr>
			<tr><td>Passwords Require Numbers</td><td><fc:Label id="RequireNumbersLabel" runat="server" /></td></tr>
			<tr><td>Minimum Password Length</td><td><fc:Label id="MinLengthLabel" runat="server" /></td></tr>
		</table>
		<fc:Button id="EditButton" runat="server" Text="Edit" />
		<fc:Button id="SendTestEmailButton" runat="server" Text="Send Test E-mail" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
		<fc:Label id="SendTestEmailResultsLabel" runat="server" Visible="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
