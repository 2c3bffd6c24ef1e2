<%@ WebService Language="C#" Class="Zendedex.ihawu.Web.webservices.Toolbar, Zendedex.ihawu.Web" %>
