<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.Login" %>
<asp:Literal id="NameContainerPrefix" runat="server" />
<cc:NewDialog id="LoginDialog" runat="server" Caption="Login" Width="400">
	<asp:Table id="LoginTable" runat="server">
		<asp:TableRow id="OrganizationRow" runat="server">
			<asp:TableCell><fc:FieldLabel id="OrganizationCodeFieldLabel" runat="server" Text="Organization Code" /></asp:TableCell>
			<asp:TableCell><fc:TextBox id="OrganizationCodeTextBox" runat="server" />
				<fc:RequiredFieldValidator id="RequireOrganizationValidator" runat="server" ControlToValidate="OrganizationCodeTextBox" ErrorMessage="Organization code is required." /></asp:TableCell>
		</asp:TableRow>
		<asp:TableRow runat="server">
			<asp:TableCell><fc:FieldLabel id="UserNameFieldLabel" runat="server" Text="User Name" /></asp:TableCell>
			<asp:TableCell><fc:TextBox id="UserNameTextBox" runat="server" />
				<fc:RequiredFieldValidator id="RequireUsernameValidator" runat="server" ControlToValidate="UserNameTextBox" ErrorMessage="User name is required." /></asp:TableCell>
		</asp:TableRow>
		<asp:TableRow runat="server">
			<asp:TableCell><fc:FieldLabel id="PasswordFieldLabel" runat="server" Text="Password" /></asp:TableCell>
			<asp:TableCell><fc:TextBox id="PasswordTextBox" runat="server" TextMode="Password" />
				<fc:RequiredFieldValidator id="RequirePasswordValidator" runat="server" ControlToValidate="PasswordTextBox" ErrorMessage="Password is required." /></asp:TableCell>
		</asp:TableRow>
		<asp:TableRow id="DomainRow" runat="server">
			<asp:TableCell>Domain</asp:TableCell>
			<asp:TableCell><fc:DropDownList id="DomainDropDownList" runat="server" /></asp:TableCell>
		</asp:TableRow>
		<asp:TableRow runat="server">
			<asp:TableCell />
			<asp:TableCell><fc:CheckBox id="RememberMeCheckBox" runat="server" Text="Remember me" /></asp:TableCell>
		</asp:TableRow>
		<asp:TableRow runat="server">
			<asp:TableCell />
			<asp:TableCell><fc:Button id="LoginButton" runat="server" Text="Login" />
				<fc:BusinessValidator id="LoginBusinessValidator" runat="server" /></asp:TableCell>
		</asp:TableRow>
	</asp:Table>
	<asp:Panel id="SignUpPanel" runat="server" Visible="false">
		<p>No account yet? <a href="SignUp.aspx">Sign up</a> for your organization.</p>
	</asp:Panel>
</cc:NewDialog>
<cc:NewDialog id="PinCodeDialog" runat="server" Caption="PIN Code" Width="400" Visible="false">
	<p>A PIN code has been sent to your e-mail address. Enter it to log in.</p>
	PIN <fc:TextBox id="PinCodeTextBox" runat="server" autocomplete="off" />
	<fc:Button id="PinLoginButton" runat="server" Text="Login" />
	<fc:BusinessValidator id="PinCodeBusinessValidator" runat="server" />
</cc:NewDialog>
