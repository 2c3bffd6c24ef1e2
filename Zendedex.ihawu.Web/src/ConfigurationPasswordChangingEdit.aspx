<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ConfigurationPasswordChangingEdit" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="PasswordChangingDialog" runat="server" Caption="Edit Remote Password Changing">
		<p><fc:CheckBox id="EnablePasswordChangingCheckBox" runat="server" Text="Enable Remote Password Changing" /></p>
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
