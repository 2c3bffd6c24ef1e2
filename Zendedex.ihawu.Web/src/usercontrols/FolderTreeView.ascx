<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.usercontrols.FolderTreeView" %>
<%@ Register TagPrefix="uc" TagName="TreeView" Src="~/TreeViewControl/TreeView.ascx" %>
<uc:TreeView id="FolderTreeViewControl" runat="server" />
