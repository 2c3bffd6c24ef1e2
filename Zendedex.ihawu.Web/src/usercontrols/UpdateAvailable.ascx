<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.UpdateAvailable" %>
<fc:HyperLink id="UpdateAvailableHyperLink" runat="server" Visible="false" />
