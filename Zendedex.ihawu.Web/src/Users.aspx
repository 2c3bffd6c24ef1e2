<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.Users" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="UsersDialog" runat="server" Caption="Users">
		<fc:CheckBox id="ShowInactiveUsersCheckBox" runat="server" Text="Show inactive users" AutoPostBack="true" />
		<fc:DataGrid id="UserListDataGrid" runat="server" ItemsName="users">
			<Columns>
				<asp:TemplateColumn HeaderText="User Name" SortExpression="UserName"><ItemTemplate><fc:HyperLink id="UserNameLink" runat="server"><fc:Label id="UserNameLabel" runat="server" /></fc:HyperLink></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Display Name" SortExpression="DisplayName"><ItemTemplate><fc:Label id="NameLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="E-mail" SortExpression="EmailAddress"><ItemTemplate><fc:Label id="EmailAddressLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Type" SortExpression="UserType"><ItemTemplate><fc:Label id="UserTypeLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Enabled" SortExpression="Enabled"><ItemTemplate><fc:Label id="EnabledLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Domain" SortExpression="DomainId"><ItemTemplate><fc:Label id="ActiveDirectoryLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Created" SortExpression="Created"><ItemTemplate><fc:Label id="CreatedLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Last Login" SortExpression="LastLogin"><ItemTemplate><fc:Label id="LastLoginLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Two Factor" SortExpression="TwoFactor"><ItemTemplate><fc:Label id="TwoFactorLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="CreateNewUserButton" runat="server" Text="Create New" />
		<fc:Button id="AdminButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
