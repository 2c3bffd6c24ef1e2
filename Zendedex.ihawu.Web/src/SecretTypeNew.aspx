<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretTypeNew" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SecretTypeNewDialog" runat="server" Caption="New Secret Template">
		Name <fc:TextBox id="SecretTypeTextBox" runat="server" MaxLength="255" />
		<fc:RequiredFieldValidator id="SecretTypeRequiredFieldValidator" runat="server" ControlToValidate="SecretTypeTextBox" ErrorMessage="Enter a name for the template." />
		<br />
		<fc:Button id="CreateButton" runat="server" Text="Create" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
