<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.Installer" %>
<form id="MainForm" runat="server">
<zx:MasterPage id="masterPage" runat="server">
<zx:ContentRegion id="content" runat="server">
	<ic:InstallProgressCache id="InstallProgressCacheLabel" runat="server" />
	<asp:PlaceHolder id="InstallerHeaderPlaceHolder" runat="server">
		<h2>Installation</h2>
		<p>This wizard installs or upgrades the application. <a id="ReleaseNotesHyperLink" runat="server">Release notes</a></p>
	</asp:PlaceHolder>
	<cc:NewDialog id="Dialog1" runat="server" Caption="Installer">
		<fc:Label id="StepTitleLabel" runat="server" CssClass="StepTitle" />
		<fc:Repeater id="InstallerRepeater" runat="server">
			<ItemTemplate><asp:PlaceHolder id="InstallerPlaceHolder" runat="server" /></ItemTemplate>
		</fc:Repeater>
		<br />
		<fc:Button id="PreviousButton" runat="server" Text="&lt; Previous" />
		<fc:Button id="NextButton" runat="server" Text="Next &gt;" />
		<asp:PlaceHolder id="DefaultButtonPlaceHolder" runat="server" Visible="false" />
	</cc:NewDialog>
</zx:ContentRegion>
</zx:MasterPage>
</form>
