<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.IPAddressEdit" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="NewIPAddressDialog" runat="server" Caption="IP Address Range">
		<table>
			<tr><td>Name</td><td><asp:TextBox id="IPAddressNameTextBox" runat="server" MaxLength="255" />
				<fc:RequiredFieldValidator id="IPAddressNameTextBoxValidator" runat="server" ControlToValidate="IPAddressNameTextBox" ErrorMessage="Enter a name for the IP address range." /></td></tr>
			<tr><td>Start IP</td><td><asp:TextBox id="StartIPTextBox" runat="server" MaxLength="15" />
				<fc:RequiredFieldValidator id="StartIPRequiredValidator" runat="server" ControlToValidate="StartIPTextBox" ErrorMessage="Enter the start address." />
				<fc:RegularExpressionValidator id="StartIPRegexValidator" runat="server" ControlToValidate="StartIPTextBox" ErrorMessage="The start address is not a valid IP address."
					ValidationExpression="((25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(25[0-5]|2[0-4]\d|1?\d?\d)" /></td></tr>
			<tr><td>End IP</td><td><asp:TextBox id="EndIPTextBox" runat="server" MaxLength="15" />
				<fc:RequiredFieldValidator id="EndIPRequiredValidator" runat="server" ControlToValidate="EndIPTextBox" ErrorMessage="Enter the end address." />
				<fc:RegularExpressionValidator id="EndIPRegexValidator" runat="server" ControlToValidate="EndIPTextBox" ErrorMessage="The end address is not a valid IP address."
					ValidationExpression="((25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(25[0-5]|2[0-4]\d|1?\d?\d)" /></td></tr>
		</table>
		<fc:BusinessValidator id="IPAddressNameExistsValidator" runat="server" />
		<fc:BusinessValidator id="IPAddressRangeValidator" runat="server" />
		<asp:Button id="SaveButton" runat="server" Text="Save" />
		<asp:Button id="CancelButton" runat="server" Text="Cancel" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
