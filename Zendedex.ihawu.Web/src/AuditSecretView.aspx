<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.AuditSecretView" %>
<%@ Register TagPrefix="uc" TagName="SecretName" Src="~/secretusercontrols/SecretName.ascx" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="AuditSecretViewDialog" runat="server" Caption="Secret Audit">
		<uc:SecretName id="SecretName1" runat="server" />
		<fc:DataGrid id="AuditHistoryGrid" runat="server" ItemsName="audit entries">
			<Columns>
				<asp:TemplateColumn HeaderText="User" SortExpression="FullName"><ItemTemplate><fc:Label id="FullNameLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Action" SortExpression="Action"><ItemTemplate><fc:Label id="ActionLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Date" SortExpression="DateRecorded"><ItemTemplate><fc:Label id="DateRecordedLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
				<asp:TemplateColumn HeaderText="Details"><ItemTemplate><fc:Label id="DetailsLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
