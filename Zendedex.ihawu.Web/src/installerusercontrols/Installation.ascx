<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.installerusercontrols.Installation" %>
<fc:PlaceHolder id="EulaPlaceHolder" runat="server">
	<uc:Eula id="Eula" runat="server" />
	<asp:CheckBox id="IAgreeCheckBox" runat="server" Text="I Agree" />
	<fc:BusinessValidator id="IAgreeBusinessValidator" runat="server" />
</fc:PlaceHolder>
<asp:Label id="UpgradedApplicationLabel" runat="server" Visible="false" Text="The application files were upgraded." /><br />
<asp:Label id="UpgradedDatabaseLabel" runat="server" Visible="false" Text="The database was created or upgraded." /><br />
<asp:Label id="InstallCompleteLabel" runat="server" Visible="false" Text="Installation complete." />
<asp:HyperLink id="InstallCompleteHyperLink" runat="server" Visible="false" Text="Go to the application" />
