<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.SecretGrid" %>
<%@ Register TagPrefix="uc" TagName="SecretShareEditBulk" Src="~/secretusercontrols/SecretShareEditBulk.ascx" %>
<fc:PlaceHolder id="SearchResultsPlaceHolder" runat="server">
	<fc:DataGrid id="SearchResultsDataGrid" runat="server" DataKeyField="Id" ItemsName="secrets">
		<Columns>
			<asp:TemplateColumn><ItemTemplate><fc:CheckBox id="SecretCheckBox" runat="server" /></ItemTemplate></asp:TemplateColumn>
			<asp:TemplateColumn HeaderText="Secret" SortExpression="SecretName"><ItemTemplate><fc:HyperLink id="SecretHyperLink" runat="server"><fc:Label id="NameLabel" runat="server" /></fc:HyperLink></ItemTemplate></asp:TemplateColumn>
			<asp:TemplateColumn HeaderText="Template" SortExpression="SecretTypeName"><ItemTemplate><fc:Label id="SecretTypeNameLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			<asp:TemplateColumn HeaderText="Folder" SortExpression="FolderName"><ItemTemplate><fc:Label id="FolderNameLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			<asp:TemplateColumn HeaderText="Created" SortExpression="Created"><ItemTemplate><fc:Label id="CreatedLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
		</Columns>
	</fc:DataGrid>
	<table id="BulkOperationTable" runat="server">
		<tr><td>With the selected secrets: <fc:DropDownList id="BulkDropDownList" runat="server" AutoPostBack="true" />
			<fc:DropDownList id="BulkMoveToFolderDropDownList" runat="server" AutoPostBack="true" Visible="false" />
			<fc:BusinessValidator id="DataGridValidator" runat="server" /></td></tr>
	</table>
</fc:PlaceHolder>
<fc:PlaceHolder id="SecretShareEditBulkPlaceHolder" runat="server" Visible="false">
	<uc:SecretShareEditBulk id="SecretShareEditBulk1" runat="server" />
</fc:PlaceHolder>
