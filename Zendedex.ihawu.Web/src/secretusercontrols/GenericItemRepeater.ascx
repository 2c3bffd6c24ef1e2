<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.secretusercontrols.GenericItemRepeater" %>
<%@ Register TagPrefix="uc" TagName="GeneratePassword" Src="~/usercontrols/GeneratePassword.ascx" %>
<%@ Register TagPrefix="uc" TagName="PasswordStrength" Src="~/secretusercontrols/PasswordStrength.ascx" %>
<table class="SecretItems">
	<asp:Repeater id="SecretItemsRepeater" runat="server">
		<ItemTemplate>
			<tr>
				<td><asp:Label id="item_title" runat="server" CssClass="FieldLabel" /></td>
				<td>
					<asp:PlaceHolder id="item_value" runat="server" /><asp:PlaceHolder id="item_validation" runat="server" />
					<fc:HyperLink id="UnMaskPasswordLink" runat="server" Visible="false" ImageUrl="~/images/lock_small.gif" ToolTip="Press to show" />
					<a id="copyToClipBoardLink" runat="server" href="#" visible="false">Copy</a>
					<fc:HyperLink id="ViewSecretItemHistoryLink" runat="server" Visible="false" Text="History" />
					<uc:PasswordStrength id="PasswordStrength1" runat="server" />
					<uc:GeneratePassword id="GeneratePassword1" runat="server" />
				</td>
			</tr>
		</ItemTemplate>
	</asp:Repeater>
	<asp:PlaceHolder id="ActivePanel" runat="server">
		<tr><td><fc:FieldLabel id="ActiveLabel" runat="server" /></td><td><asp:PlaceHolder id="activeControlItem" runat="server" /></td></tr>
	</asp:PlaceHolder>
</table>
