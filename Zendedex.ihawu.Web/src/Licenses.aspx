<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.Licenses" %>
<%@ Register TagPrefix="uc" TagName="NumberOfUsersLicenses" Src="~/usercontrols/NumberOfUsersLicenses.ascx" %>
<%@ Register TagPrefix="uc" TagName="LicenseLink" Src="~/usercontrols/LicenseLink.ascx" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="NewDialog1" runat="server" Caption="Licenses">
		<fc:PlaceHolder id="SupportLicensesPlaceHolder" runat="server"><p>Add each license key you have bought. Without a valid key one user is licensed.</p></fc:PlaceHolder>
		<fc:PlaceHolder id="ProvisionedPlaceHolder" runat="server"><p>The licenses of your organization.</p></fc:PlaceHolder>
		<uc:NumberOfUsersLicenses id="NumberOfUsersLicenses" runat="server" />
		<fc:DataGrid id="LicenseListDataGrid" runat="server">
			<Columns>
				<asp:TemplateColumn HeaderText="Name" SortExpression="LicenseName"><ItemTemplate><fc:Label id="NameLabel" runat="server" EncodeHtml="false" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Key" SortExpression="LicenseKey"><ItemTemplate><fc:Label id="LicenseKeyLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Description" SortExpression="Description"><ItemTemplate><fc:Label id="DescriptionLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn><ItemTemplate><fc:HyperLink id="ItemHyperLink" runat="server" Text="View" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="CreateNewLicenseButton" runat="server" Text="Create New" />
		<fc:Button id="AdminButton" runat="server" Text="Back" />
		<uc:LicenseLink id="LicenseLink" runat="server" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
