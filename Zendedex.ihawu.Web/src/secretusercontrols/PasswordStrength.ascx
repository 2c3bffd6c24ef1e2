<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.secretusercontrols.PasswordStrength" %>
<span class="PasswordStrength"><span id="iWeak" runat="server" style="display:none;color:#c00" /><span id="iMedium" runat="server" style="display:none;color:#c80" /><span id="iStrong" runat="server" style="display:none;color:#080" /></span>
