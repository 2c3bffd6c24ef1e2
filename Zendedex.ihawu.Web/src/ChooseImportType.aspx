<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.ChooseImportType" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="ImportDialog" runat="server" Caption="Import Secrets">
		Template <fc:DropDownList id="drpSecretType" runat="server" />
		<fc:RequiredFieldValidator id="reqDrpSecretType" runat="server" ControlToValidate="drpSecretType" InitialValue="0" ErrorMessage="Choose a template." />
		<br />
		<fc:Button id="Continue" runat="server" Text="Continue" />
		<fc:Button id="BackButton" runat="server" Text="Back" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
