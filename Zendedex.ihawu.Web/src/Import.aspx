<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.Import" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="ImportDialog" runat="server" Caption="Import Secrets">
		<p><asp:Label id="InstructionLabel" runat="server" /></p>
		<fc:BusinessValidator id="ImportTextAreaBusinessValidator" runat="server" />
		<textarea id="ImportTextArea" runat="server" rows="10" cols="80"></textarea>
		<fc:DataGrid id="ImportDataGrid" runat="server" AllowPaging="false" AllowSorting="false" ItemsName="secrets" />
		<asp:Panel id="FirstPanel" runat="server">
			<fc:Button id="FirstPanelBackButton" runat="server" Text="Back" />
			<fc:Button id="FirstPanelNextButton" runat="server" Text="Next" />
		</asp:Panel>
		<asp:Panel id="SecondPanel" runat="server">
			<fc:Button id="SecondPanelBackButton" runat="server" Text="Back" />
			<fc:Button id="SecondPanelImportButton" runat="server" Text="Import" />
		</asp:Panel>
		<asp:Panel id="ThirdPanel" runat="server">
			<fc:Button id="ThirdPanelContinueButton" runat="server" Text="Continue" />
		</asp:Panel>
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
