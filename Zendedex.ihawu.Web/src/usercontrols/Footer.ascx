<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.Footer" %>
<p class="Footer">&copy; <asp:Literal id="YearLiteral" runat="server" /> &middot; <a id="HelpLink" runat="server">Support</a></p>
