<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.MyProfilePreferencesEdit" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="PreferencesDialog" runat="server" Caption="Edit Preferences">
		<asp:Repeater id="yesNoOptionsRepeater" runat="server">
			<ItemTemplate><fc:CheckBox id="Enabled" runat="server" /> <fc:Label id="ItemText" runat="server" /><br /></ItemTemplate>
		</asp:Repeater>
		<p><asp:Literal id="LanguageLiteral" runat="server" Text="Language:" /> <fc:DropDownList id="LanguageDropDownList" runat="server" /></p>
		<fc:Button id="SaveButton" runat="server" Text="Save" />
		<fc:Button id="CancelButton" runat="server" Text="Cancel" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
