<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.eula" %>
<div class="Eula">
<p><b>End User License Agreement</b></p>
<p>The software is licensed, not sold. You may install it and use it for the number of users your licence keys grant.
You may not pass the licence checks, copy the software for others or take it apart. The software comes without warranty.</p>
</div>
