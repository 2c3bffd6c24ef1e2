<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.LicensePage" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="LicenseDialog" runat="server" Caption="License">
		<table>
			<tr><td>Name</td><td><fc:Label id="LicenseNameLabel" runat="server" /></td></tr>
			<tr><td>Key</td><td><fc:Label id="LicenseKeyLabel" runat="server" /></td></tr>
		</table>
		<fc:Button id="EditButton" runat="server" Text="Edit" />
		<fc:Button id="DeleteButton" runat="server" Text="Delete" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
