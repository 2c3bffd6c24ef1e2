<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.MyProfileChangePassword" %>
<%@ Register TagPrefix="uc" TagName="ChangePassword" Src="~/usercontrols/ChangePassword.ascx" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="ChangePasswordDialog" runat="server" Caption="Change Password">
		<uc:ChangePassword id="ChangePassword" runat="server" />
	</cc:NewDialog>
	<cc:NewDialog id="ActiveDirectoryUserMessageDialog" runat="server" Caption="Change Password" Visible="false">
		<p>Your account is a directory account: change its password in the directory.</p>
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
