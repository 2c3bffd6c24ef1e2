<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretTypeEditPasswords" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SecretTypeEditPasswordsDialog" runat="server" Caption="Password Generation">
		<fc:Label id="SecretTypeName" runat="server" />
		<fc:DataGrid id="PasswordFieldsGrid" runat="server" AllowPaging="false" AllowSorting="false">
			<Columns>
				<asp:EditCommandColumn EditText="Edit" UpdateText="Update" CancelText="Cancel" />
				<asp:TemplateColumn HeaderText="Field">
					<ItemTemplate><fc:Label id="FieldNameLabel" runat="server" /></ItemTemplate>
					<EditItemTemplate><fc:Label id="FieldNameLabel" runat="server" /></EditItemTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Length">
					<ItemTemplate><fc:Label id="GeneratePasswordLengthLabel" runat="server" /></ItemTemplate>
					<EditItemTemplate><fc:TextBox id="GeneratePasswordLengthTextBox" runat="server" Columns="5" /> <fc:BusinessValidator id="GeneratePasswordLengthBusinessValidator" runat="server" /></EditItemTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Character set">
					<ItemTemplate><fc:Label id="GeneratePasswordCharacterSetLabel" runat="server" /></ItemTemplate>
					<EditItemTemplate><fc:TextBox id="GeneratePasswordCharacterSetTextBox" runat="server" Columns="40" /> <fc:BusinessValidator id="GeneratePasswordCharacterSetBusinessValidator" runat="server" /></EditItemTemplate>
				</asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
