<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.GroupPage" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="GroupDialog" runat="server" Caption="Group">
		<table>
			<tr><td><fc:FieldLabel id="GroupNameFieldLabel" runat="server" Text="Name" /></td><td><fc:Label id="GroupNameLabel" runat="server" /></td></tr>
			<tr><td><fc:FieldLabel id="EnabledFieldLabel" runat="server" Text="Enabled" /></td><td><fc:Label id="EnabledLabel" runat="server" /></td></tr>
			<tr><td><fc:FieldLabel id="CreatedFieldLabel" runat="server" Text="Created" /></td><td><fc:Label id="CreatedLabel" runat="server" /></td></tr>
		</table>
		<fc:DataGrid id="MembersViewDataGrid" runat="server" ItemsName="members" AllowPaging="false" AllowSorting="false">
			<Columns>
				<asp:TemplateColumn HeaderText="Members"><ItemTemplate><fc:Label id="UserNameLabel" runat="server" /></ItemTemplate></asp:TemplateColumn>
			</Columns>
		</fc:DataGrid>
		<fc:Button id="EditButton" runat="server" Text="Edit" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
