<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.SecretTypeEdit" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="SecretTypeEditDialog" runat="server" Caption="Secret Template">
		<table>
			<tr><td>Name</td><td><fc:Label id="MessageLabel" runat="server" /> <asp:LinkButton id="ChangeSecretTypeLinkButton" runat="server" Text="Edit" CausesValidation="false" /></td></tr>
			<tr><td>Description</td><td><fc:Label id="SecretDescriptionLabel" runat="server" /></td></tr>
			<tr><td>Active</td><td><asp:Image id="ActiveImage" runat="server" /></td></tr>
			<tr><td>Expiration</td><td><asp:Image id="ExpirationEnabledImage" runat="server" /></td></tr>
			<tr id="TableRow1" runat="server"><td>Expiration field</td><td><fc:Label id="ExpirationFieldNameLabel" runat="server" /></td></tr>
			<tr id="TableRow2" runat="server"><td>Expiration days</td><td><fc:Label id="ExpirationDaysLabel" runat="server" /></td></tr>
		</table>
		<fc:Label id="SecretMessageLabel" runat="server" />
		<asp:DataGrid id="SecretBinderDataGrid" runat="server" AutoGenerateColumns="false" ShowFooter="true" CssClass="DataGrid">
			<HeaderStyle CssClass="DataGridHeader" />
			<Columns>
				<asp:EditCommandColumn EditText="Edit" UpdateText="Update" CancelText="Cancel" />
				<asp:TemplateColumn HeaderText="Field">
					<ItemTemplate><asp:Label id="SecretFieldHolderLabel" runat="server" /></ItemTemplate>
					<EditItemTemplate><asp:TextBox id="SecretFieldTextBox" runat="server" MaxLength="255" /></EditItemTemplate>
					<FooterTemplate><asp:TextBox id="SecretFieldDisplayFooterTextBox" runat="server" MaxLength="255" /></FooterTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Description">
					<ItemTemplate><asp:Label id="FieldDescriptionLabel" runat="server" /></ItemTemplate>
					<EditItemTemplate><asp:TextBox id="FieldDescriptionTextBox" runat="server" /></EditItemTemplate>
					<FooterTemplate><asp:TextBox id="FooterFieldDescriptionTextBox" runat="server" /></FooterTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="URL">
					<ItemTemplate><asp:Image id="IsUrlImage" runat="server" /></ItemTemplate>
					<EditItemTemplate><asp:CheckBox id="IsUrlCheckBox" runat="server" /></EditItemTemplate>
					<FooterTemplate><asp:CheckBox id="IsUrlFooterCheckBox" runat="server" /></FooterTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Password">
					<ItemTemplate><asp:Image id="IsPasswordImage" runat="server" /></ItemTemplate>
					<EditItemTemplate><asp:CheckBox id="NewCheckBox" runat="server" /></EditItemTemplate>
					<FooterTemplate><asp:CheckBox id="PasswordFooterCheckBox" runat="server" /></FooterTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Notes">
					<ItemTemplate><asp:Image id="IsNotesImage" runat="server" /></ItemTemplate>
					<EditItemTemplate><asp:CheckBox id="IsNotesCheckBox" runat="server" /></EditItemTemplate>
					<FooterTemplate><asp:CheckBox id="IsNotesFooterCheckBox" runat="server" /></FooterTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="History">
					<ItemTemplate><asp:Label id="HistoryLengthLabel" runat="server" /></ItemTemplate>
					<EditItemTemplate><asp:TextBox id="HistoryLengthTextBox" runat="server" Columns="5" />
						<fc:RegularExpressionValidator id="HistoryLengthValidator" runat="server" ControlToValidate="HistoryLengthTextBox" ValidationExpression="[0-9]+" ErrorMessage="Enter a history length from 0 to 2147483646." />
						<asp:CheckBox id="InfiniteHistoryCheckBox" runat="server" Text="All" /></EditItemTemplate>
					<FooterTemplate><asp:TextBox id="HistoryLengthTextBox" runat="server" Columns="5" />
						<fc:RegularExpressionValidator id="HistoryLengthValidator" runat="server" ControlToValidate="HistoryLengthTextBox" ValidationExpression="[0-9]+" ErrorMessage="Enter a history length from 0 to 2147483646." />
						<asp:CheckBox id="InfiniteHistoryCheckBox" runat="server" Text="All" Checked="true" /></FooterTemplate>
				</asp:TemplateColumn>
				<asp:TemplateColumn>
					<ItemTemplate>
						<asp:LinkButton id="MoveUpButton" runat="server" CommandName="MoveUp" Text="Up" CausesValidation="false" />
						<asp:LinkButton id="MoveDownButton" runat="server" CommandName="MoveDown" Text="Down" CausesValidation="false" />
						<asp:ImageButton id="DeleteButton1" runat="server" CommandName="Delete" ImageUrl="~/images/icon-delete.gif" AlternateText="Delete" CausesValidation="false" />
					</ItemTemplate>
					<FooterTemplate><asp:Button id="InsertButton" runat="server" CommandName="Insert" Text="Add" CssClass="Button" /></FooterTemplate>
				</asp:TemplateColumn>
			</Columns>
		</asp:DataGrid>
		<fc:Button id="EditPasswordsButton" runat="server" Text="Password Generation" CausesValidation="false" />
		<fc:Button id="EditPasswordChanging" runat="server" Text="Password Changing" CausesValidation="false" />
		<fc:Button id="BackButton" runat="server" Text="Back" CausesValidation="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
