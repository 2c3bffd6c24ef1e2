<%@ Page Language="C#" AutoEventWireup="false" Inherits="Zendedex.ihawu.Web.Collapse" %>
