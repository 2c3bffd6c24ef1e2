<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.installerusercontrols.PrerequisiteWriteAccess" %>
<p id="BackupParagraph" runat="server">Back up the database and the application folder before you upgrade.</p>
<p id="LicenseNoteParagraph" runat="server" visible="false">Upgrades need a valid licence with current support. Please check your licence keys.</p>
<asp:PlaceHolder id="StartUpgradePlaceHolder" runat="server">
	<p>The application needs write access to its folder. Running as: <b><asp:Literal id="DiskAccessUser" runat="server" /></b></p>
	<asp:RadioButton id="ASPNETAccountRadioButton" runat="server" GroupName="Account" Checked="true" AutoPostBack="true" Text="Use the account the application runs as" /><br />
	<asp:RadioButton id="CustomAccountRadioButton" runat="server" GroupName="Account" AutoPostBack="true" Text="Use another Windows account" />
	<asp:Panel id="CustomCredentialsPanel" runat="server" Visible="false">
		User name <fc:TextBox id="NTUserNameTextBox" runat="server" /><br />
		Password <fc:TextBox id="NTPasswordTextBox" runat="server" TextMode="Password" />
	</asp:Panel>
	<p>Write access: <asp:Literal id="DiskAccessLiteral" runat="server" /></p>
	<asp:Panel id="GetWritableDiskPermissionsPanel" runat="server" Visible="false" />
	<fc:BusinessValidator id="PrerequisitesBusinessValidator" runat="server" />
</asp:PlaceHolder>
