<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretTypeEditHeader" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SecretTypeEditHeaderDialog" runat="server" Caption="Edit Secret Template">
		<table>
			<tr><td>Name</td><td><fc:TextBox id="SecretTypeNameTextBox" runat="server" MaxLength="255" />
				<fc:RequiredFieldValidator id="SecretTypeNameRequiredFieldValidator" runat="server" ControlToValidate="SecretTypeNameTextBox" ErrorMessage="Enter a name for the template." /></td></tr>
			<tr><td>Description</td><td><asp:TextBox id="SecretTypeDescriptionTextBox" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
			<tr><td>Active</td><td><fc:CheckBox id="ActiveCheckBox" runat="server" /></td></tr>
			<tr><td>Name pattern</td><td><asp:TextBox id="NamePatternTextBox" runat="server" /> <fc:BusinessValidator id="NamePatternValidator" runat="server" /></td></tr>
			<tr><td>Name pattern message</td><td><asp:TextBox id="NamePatternErrorMessageTextBox" runat="server" /></td></tr>
			<tr><td>Expiration</td><td><fc:CheckBox id="ExpirationEnabledCheckBox" runat="server" Text="Secrets expire" /></td></tr>
			<tr id="TableRow1" runat="server"><td>Expiration field</td><td><fc:DropDownList id="ExpirationFieldDropDown" runat="server" /></td></tr>
			<tr id="TableRow2" runat="server"><td>Expiration days</td><td><fc:TextBox id="ExpirationDaysTextBox" runat="server" /> <fc:BusinessValidator id="ExpirationDaysBusinessValidator" runat="server" /></td></tr>
			<tr><td>Secret name history</td><td><fc:CheckBox id="SecretNameHistoryEnabledCheckBox" runat="server" AutoPostBack="true" Text="Keep old names" /></td></tr>
			<tr id="SecretNameHistoryCountRow" runat="server"><td>Names kept</td><td><fc:TextBox id="SecretNameHistoryCountTextBox" runat="server" /> <fc:BusinessValidator id="SecretNameHistoryBusinessValidator" runat="server" /></td></tr>
		</table>
		<asp:Button id="SaveButton" runat="server" Text="Save" CssClass="Button" />
		<asp:Button id="CancelButton" runat="server" Text="Cancel" CssClass="Button" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
