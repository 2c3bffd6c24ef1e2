<%@ Control Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.TreeViewControl.TreeView" %>
