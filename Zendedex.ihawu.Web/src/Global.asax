<%@ Application Language="C#" Inherits="Zendedex.ihawu.Web.Global" %>
