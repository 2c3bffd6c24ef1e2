<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.secretusercontrols.SecretName" %>
<fc:Label id="SecretNameLabel" runat="server" CssClass="SecretName" />
