<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.secretusercontrols.SecretShareEditBulk" %>
<asp:Panel id="AddNewGroupPanel" runat="server">Add <fc:DropDownList id="NewGroupDropDownList" runat="server" AutoPostBack="true" /></asp:Panel>
<fc:DataGrid id="SecretPermissionEditDataGrid" runat="server" AllowPaging="false" AllowSorting="false" ItemsName="permissions">
	<Columns>
		<asp:TemplateColumn HeaderText="User or group"><ItemTemplate><asp:Label id="GroupNameLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="View"><ItemTemplate><asp:CheckBox id="ReadPermissionCheckBox" runat="server" /></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Edit"><ItemTemplate><asp:CheckBox id="WritePermissionCheckBox" runat="server" /></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Share"><ItemTemplate><asp:CheckBox id="SharePermissionCheckBox" runat="server" /></ItemTemplate></asp:TemplateColumn>
	</Columns>
</fc:DataGrid>
<asp:Button id="SaveButton" runat="server" Text="Save" CssClass="Button" />
<asp:Button id="CancelButton" runat="server" Text="Cancel" CssClass="Button" CausesValidation="false" />
