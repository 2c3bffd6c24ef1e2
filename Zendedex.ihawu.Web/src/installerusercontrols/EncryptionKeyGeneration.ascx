<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.installerusercontrols.EncryptionKeyGeneration" %>
<p>Encryption keys created: <b><asp:Literal id="EncryptionKeyLiteral" runat="server" /></b></p>
<p>Key file: <asp:Literal id="EncryptionKeyFileLocationLiteral" runat="server" /></p>
<p>Keep a copy of this file: the secrets cannot be read without it.</p>
