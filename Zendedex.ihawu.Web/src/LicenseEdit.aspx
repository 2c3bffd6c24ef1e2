<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.LicenseEdit" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="LicenseDialog" runat="server" Caption="License">
		<table>
			<tr><td>License Name</td><td><fc:TextBox id="LicenseNameTextBox" runat="server" Columns="40" /></td></tr>
			<tr><td>License Key</td><td><fc:TextBox id="LicenseKeyTextBox" runat="server" Columns="40" /></td></tr>
		</table>
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" />
		<fc:BusinessValidator id="CustomBusinessValidator" runat="server" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
