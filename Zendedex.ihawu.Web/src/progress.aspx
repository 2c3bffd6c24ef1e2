<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.Progress" %>
<form id="MainForm" runat="server">
	<asp:Literal id="RefreshPage" runat="server" Text="<meta http-equiv='refresh' content='1' />" />
	<p><fc:Label id="CaptionLabel" runat="server" EncodeHtml="false" /></p>
	<div style="border: 1px solid #999; width: 100%;"><div id="ProgressDiv" runat="server"><asp:Literal id="PercentageLiteral" runat="server" /></div></div>
	<p><fc:HyperLink id="DetailsHyperLink" runat="server" /></p>
	<asp:TextBox id="DetailsTextBox" runat="server" TextMode="MultiLine" Rows="10" Columns="60" ReadOnly="true" />
	<asp:Button id="CloseButton" runat="server" Text="Close" Visible="false" />
</form>
