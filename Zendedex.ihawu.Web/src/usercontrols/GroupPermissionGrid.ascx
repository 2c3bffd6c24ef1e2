<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.GroupPermissionGrid" %>
<fc:DataGrid id="PermissionGrid" runat="server" AllowPaging="false" AllowSorting="false" ItemsName="users or groups">
	<Columns>
		<asp:TemplateColumn HeaderText="User or Group"><ItemTemplate><fc:Label id="NameLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="View"><ItemTemplate><fc:CheckBox id="ViewCheckBox" runat="server" /></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Edit"><ItemTemplate><fc:CheckBox id="EditCheckBox" runat="server" /></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Share"><ItemTemplate><fc:CheckBox id="ShareCheckBox" runat="server" /></ItemTemplate></asp:TemplateColumn>
	</Columns>
</fc:DataGrid>
<p>Add: <asp:DropDownList id="NewGroupDropDown" runat="server" AutoPostBack="true" />
	<fc:BusinessValidator id="NewGroupDropDownValidator" runat="server" />
	<fc:BusinessValidator id="MustHaveReadToShareOrWrite" runat="server" />
	<fc:BusinessValidator id="NeedOnePersonWithPermission" runat="server" /></p>
