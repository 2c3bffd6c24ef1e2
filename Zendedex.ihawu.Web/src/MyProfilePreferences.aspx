<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.MyProfilePreferences" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<cc:NewDialog id="PreferencesDialog" runat="server" Caption="Preferences">
		<asp:Repeater id="yesNoOptionsRepeater" runat="server">
			<ItemTemplate><asp:Image id="Enabled" runat="server" /> <asp:Label id="ItemText" runat="server" /><br /></ItemTemplate>
		</asp:Repeater>
		<p><asp:Literal id="LanguageLiteral" runat="server" Text="Language:" /> <asp:Label id="UserLanguageLabel" runat="server" /></p>
		<fc:Button id="EditButton" runat="server" Text="Edit" />
		<fc:Button id="BackButton" runat="server" Text="Back" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
