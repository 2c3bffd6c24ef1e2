<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.GeneratePassword" %>
<fc:Button id="GeneratePasswordButton" runat="server" Text="Generate" CausesValidation="false" />
