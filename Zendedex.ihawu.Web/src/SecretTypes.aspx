<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretTypes" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SecretTypesDialog" runat="server" Caption="Secret Templates">
		<fc:DropDownList id="SecretDropDownList" runat="server" />
		<fc:CheckBox id="ShowInactiveCheckBox" runat="server" AutoPostBack="true" Text="Show inactive" />
		<br />
		<fc:Button id="EditSecretTypeButton" runat="server" Text="Edit" />
		<fc:Button id="ExportButton" runat="server" Text="Export" />
		<fc:Button id="CreateSecretTypeButton" runat="server" Text="Create New" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
		<p>Import a template: paste its XML and click Import.</p>
		<fc:TextBox id="ImportSecretTypeTextBox" runat="server" TextMode="MultiLine" Rows="10" Columns="70" />
		<fc:BusinessValidator id="ImportSecretTypeTextBoxValidator" runat="server" />
		<br />
		<fc:Button id="ImportButton" runat="server" Text="Import" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
