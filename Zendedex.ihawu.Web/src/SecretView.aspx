<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretView" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SecretViewDialog" runat="server" Caption="Secret">
		<table>
			<tr><td><fc:FieldLabel id="SecretNameFieldLabel" runat="server" Text="Secret Name" /></td>
				<td><fc:TextBox id="SecretNameTextBox" runat="server" />
					<fc:RequiredFieldValidator id="SecretNameRequiredFieldValidator" runat="server" ControlToValidate="SecretNameTextBox" ErrorMessage="Enter a secret name." />
					<fc:BusinessValidator id="NameRequiredBusinessValidator" runat="server" />
					<fc:BusinessValidator id="SecretNamePatternBusinessValidator" runat="server" />
					<fc:HyperLink id="ViewSecretNameHistoryLink" runat="server" Text="Name history" /></td></tr>
			<tr><td><fc:FieldLabel id="SecretFolderFieldLabel" runat="server" Text="Folder" /></td><td><fc:DropDownList id="SecretFolderDropDown" runat="server" /></td></tr>
			<tr id="FavoriteTableRow" runat="server"><td>Favorite</td><td><fc:CheckBox id="SecretFavoriteCheckBox" runat="server" AutoPostBack="true" /></td></tr>
			<tr id="AutoChangeTableRow" runat="server"><td>Change password on expiration</td><td><cc:ReadOnlyCheckBox id="AutoChangeCheckBox" runat="server" /></td></tr>
			<tr id="ExpirationDaysRow" runat="server"><td><fc:FieldLabel id="ExpirationDaysFieldLabel" runat="server" Text="Expiration" /></td><td><fc:Label id="ExpirationDaysLabel" runat="server" /></td></tr>
		</table>
		<asp:PlaceHolder id="SecretItemControl" runat="server" />
		<div id="SecretFieldDescription" runat="server" class="Note"></div>
		<asp:Panel id="BackOrEditButtonsPanel" runat="server">
			<fc:Button id="BackToSearchResultsButton" runat="server" Text="Back to Search" Visible="false" CausesValidation="false" />
			<fc:Button id="EditSecretButton" runat="server" Text="Edit" CausesValidation="false" />
			<fc:Button id="ShareButton" runat="server" Text="Share" CausesValidation="false" />
			<fc:Button id="ViewHistoryButton" runat="server" Text="View Audit" CausesValidation="false" />
		</asp:Panel>
		<asp:Panel id="SaveOrCancelButtonsPanel" runat="server">
			<fc:Button id="SaveEditButton" runat="server" Text="Save" />
			<fc:Button id="SaveAndShareButton" runat="server" Text="Save and Share" />
			<fc:Button id="CancelEditButton" runat="server" Text="Cancel" CausesValidation="false" />
		</asp:Panel>
	</cc:NewDialog>
	<cc:NewDialog id="UnauthorizedDialog" runat="server" Caption="Access Denied" Visible="false">
		<p>You do not have access to this secret.</p>
		<fc:Button id="UnauthorizedBackButton" runat="server" Text="Back" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
