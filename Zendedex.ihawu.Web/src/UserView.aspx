<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.UserView" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="UserDialog" runat="server" Caption="User">
		<table>
			<tr><td>User Name</td><td><fc:Label id="UserNameLabel" runat="server" /></td></tr>
			<tr><td>Display Name</td><td><fc:Label id="UserDisplayNameLabel" runat="server" /></td></tr>
			<tr><td>E-mail</td><td><fc:Label id="UserEmailAddressLabel" runat="server" /></td></tr>
			<tr><td>User Type</td><td><fc:Label id="UserTypeLabel" runat="server" /></td></tr>
			<tr id="ActiveDirectoryTableRow" runat="server"><td>Domain</td><td><fc:Label id="UserDomainLabel" runat="server" /></td></tr>
			<tr><td>Enabled</td><td><fc:Label id="EnabledLabel" runat="server" /></td></tr>
			<tr><td>Two Factor</td><td><fc:Label id="UserTwoFactor" runat="server" /></td></tr>
			<tr><td>IP Address Ranges</td><td><fc:Repeater id="IPAddressRangeRepeater" runat="server">
				<ItemTemplate><fc:Label id="IPAddressRangeLabel" runat="server" /><br /></ItemTemplate>
			</fc:Repeater></td></tr>
		</table>
		<fc:Button id="EditButton" runat="server" Text="Edit" />
		<fc:Button id="AuditUserButton" runat="server" Text="View Audit" />
		<fc:Button id="ChangeRestrictionsButton" runat="server" Text="IP Address Restrictions" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
