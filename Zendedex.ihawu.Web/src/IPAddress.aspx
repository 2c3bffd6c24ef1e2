<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.IPAddress" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="IPAddressDialog" runat="server" Caption="IP Address Range">
		<table>
			<tr><td><fc:FieldLabel id="IPAddressNameFieldLabel" runat="server" Text="Name" /></td><td><asp:Label id="IPAddressNameLabel" runat="server" /></td></tr>
			<tr><td><fc:FieldLabel id="StartIPFieldLabel" runat="server" Text="Start IP" /></td><td><asp:Label id="StartIPLabel" runat="server" /></td></tr>
			<tr><td><fc:FieldLabel id="EndIPFieldLabel" runat="server" Text="End IP" /></td><td><asp:Label id="EndIPLabel" runat="server" /></td></tr>
		</table>
		<asp:Button id="EditButton" runat="server" Text="Edit" />
		<asp:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
