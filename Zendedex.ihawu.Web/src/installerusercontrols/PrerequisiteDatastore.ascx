<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.installerusercontrols.PrerequisiteDatastore" %>
<asp:Panel id="SqlServerPanel" runat="server">
	<p><asp:Literal id="SqlServerCreateDatabaseInstructionLabel" runat="server" Text="Create an empty database and a login that may create tables in it, then enter them below." /></p>
	Database server <fc:TextBox id="SqlServerLocationTextBox" runat="server" /><br />
	Database name <fc:TextBox id="SqlDatabaseTextBox" runat="server" /><br />
	<asp:RadioButton id="WindowsAuthenticationRadioButton" runat="server" GroupName="Authentication" AutoPostBack="true" Text="Windows authentication" /><br />
	<asp:RadioButton id="SqlServerAuthenticationRadioButton" runat="server" GroupName="Authentication" AutoPostBack="true" Checked="true" Text="SQL authentication" />
	<asp:Panel id="SqlServerAuthenticationPanel" runat="server">
		User name <fc:TextBox id="SqlUserNameTextBox" runat="server" /><br />
		Password <cc:PasswordTextBox id="SqlPasswordTextBox" runat="server" TextMode="Password" />
	</asp:Panel>
	<p>Database access: <asp:Literal id="SqlAccessLiteral" runat="server" /><asp:Literal id="SqlAccessLiteral2" runat="server" /> <asp:Literal id="SqlAccessUserLiteral" runat="server" /><asp:Literal id="NameContainerPrefix" runat="server" /></p>
	<asp:Panel id="GetSqlPermissionsPanel" runat="server" Visible="false" />
</asp:Panel>
