<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.NumberOfUsersLicenses" %>
<p><fc:Label id="NumberOfLicensedUsersLabel" runat="server" /><br /><fc:Label id="NumberOfEnabledUsersLabel" runat="server" /></p>
