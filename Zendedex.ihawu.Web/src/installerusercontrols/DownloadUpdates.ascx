<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.installerusercontrols.DownloadUpdates" %>
<p>Installed version: <b><asp:Literal id="CurrentVersionLiteral" runat="server" /></b></p>
<p>Latest version: <b><asp:Literal id="LatestVersionLiteral" runat="server" /></b></p>
<p><asp:Literal id="StatusLiteral" runat="server" /></p>
