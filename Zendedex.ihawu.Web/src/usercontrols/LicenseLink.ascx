<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.LicenseLink" %>
<fc:HyperLink id="GetMoreLicensesHyperLink" runat="server" Text="Get more licenses" Target="_blank" />
