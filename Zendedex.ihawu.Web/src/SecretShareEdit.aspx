<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretShareEdit" %>
<%@ Register TagPrefix="uc" TagName="GroupPermissionGrid" Src="~/usercontrols/GroupPermissionGrid.ascx" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SecretShareEditDialog" runat="server" Caption="Edit Sharing">
		<uc:GroupPermissionGrid id="SecretShareEditGrid" runat="server" />
		<fc:BusinessValidator id="NeedOnePersonWithPermission" runat="server" />
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
