<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.PageTemplates.TemplateExample" %>
<table width="100%" cellpadding="0" cellspacing="0">
	<tr>
		<td><b>Password Vault</b> <uc:CurrentUser id="CurrentUser" runat="server" /> <uc:UpdateAvailable id="UpdateAvailable" runat="server" /></td>
	</tr>
</table>
<uc:Navigation id="Navigation" runat="server" />
<uc:Header id="Header" runat="server" />
<fc:ValidationSummary id="ValidationSummary" runat="server" />
<zx:ContentRegion id="content" runat="server" />
<zx:ContentRegion id="custom_javascript" runat="server" />
<uc:Footer id="Footer" runat="server" />
