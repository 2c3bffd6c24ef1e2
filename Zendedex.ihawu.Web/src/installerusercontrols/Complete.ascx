<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.installerusercontrols.Complete" %>
<asp:Label id="UpgradedApplicationLabel" runat="server" Visible="false" Text="The application files were upgraded." /><br />
<asp:Label id="UpgradedDatabaseLabel" runat="server" Visible="false" Text="The database was created or upgraded." /><br />
<asp:Label id="InstallCompleteLabel" runat="server" Visible="false" />
<asp:HyperLink id="InstallCompleteHyperLink" runat="server" Visible="false" />
<asp:PlaceHolder id="NewUserPlaceHolder" runat="server">
	<p>Create the first administrator.</p>
	User name <asp:TextBox id="NewUsernameTextBox" runat="server" />
	<fc:RequiredFieldValidator id="NewUsernameRequiredValidator" runat="server" ControlToValidate="NewUsernameTextBox" ErrorMessage="User name is required." /><br />
	Display name <asp:TextBox id="NewDisplayNameTextBox" runat="server" />
	<fc:RequiredFieldValidator id="NewDisplayNameRequiredValidator" runat="server" ControlToValidate="NewDisplayNameTextBox" ErrorMessage="Display name is required." /><br />
	Password <asp:TextBox id="NewPasswordTextBox" runat="server" TextMode="Password" />
	<fc:RequiredFieldValidator id="NewPasswordRequiredValidator" runat="server" ControlToValidate="NewPasswordTextBox" ErrorMessage="Password is required." /><br />
	Confirm password <asp:TextBox id="NewConfirmPasswordTextBox" runat="server" TextMode="Password" /><br />
	<fc:BusinessValidator id="BusinessValidator1" runat="server" />
</asp:PlaceHolder>
<p>Click Next to go to the application.</p>
