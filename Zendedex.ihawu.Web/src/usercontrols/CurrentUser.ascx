<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.CurrentUser" %>
<span class="CurrentUser"><fc:Label id="WelcomeTextLabel" runat="server" /> <fc:Label id="OrganizationCodeLabel" runat="server" Visible="false" /> <fc:Label id="VersionLabel" runat="server" Visible="false" /></span>
