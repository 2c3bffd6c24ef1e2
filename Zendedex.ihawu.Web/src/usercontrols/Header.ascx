<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.Header" %>
<fc:ErrorLabel id="ErrorLabel" runat="server" EncodeHtml="false" Visible="false" />
