<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.PageTemplates.ModalTemplate" %>
<fc:ValidationSummary id="ValidationSummary" runat="server" />
<zx:ContentRegion id="content" runat="server" />
<zx:ContentRegion id="custom_javascript" runat="server" />
