<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.Help" %>
<form id="MainForm" runat="server">
	<h3>Help</h3>
	<fc:Repeater id="HelpDocumentRepeater" runat="server">
		<ItemTemplate><div class="HelpDocument"><fc:HyperLink id="DocumentHyperLink" runat="server" /></div></ItemTemplate>
	</fc:Repeater>
	<fc:Label id="NoHelpLabel" runat="server" Text="There are no help documents." Visible="false" />
	<p><a href="Home.aspx">Back</a></p>
</form>
