<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretTypeEditPasswordChanging" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="PasswordChangingDialog" runat="server" Caption="Password Changing">
		<p>Password type: <fc:DropDownList id="PasswordTypeDropDown" runat="server" AutoPostBack="true" /></p>
		<table>
			<fc:Repeater id="PasswordTypeFieldsRepeater" runat="server">
				<ItemTemplate><tr><td><fc:FieldLabel id="PasswordTypeFieldLabel" runat="server" /><fc:FieldLabel id="PasswordTypeFieldIdLabel" runat="server" Visible="false" /></td>
					<td><fc:DropDownList id="SecretTypeFieldDropDown" runat="server" /></td></tr></ItemTemplate>
			</fc:Repeater>
		</table>
		<fc:BusinessValidator id="PasswordTypeValidator" runat="server" />
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
