<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretTypeExport" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SecretTypeExportDialog" runat="server" Caption="Export Secret Template">
		<fc:TextBox id="ExportTextBox" runat="server" TextMode="MultiLine" Rows="20" Columns="80" />
		<br />
		<a id="copyToClipBoardLink" runat="server" href="#" visible="false"><asp:Image id="CopyImage" runat="server" ImageUrl="~/images/spacer.gif" AlternateText="" /> Copy to clipboard</a>
		<br />
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
