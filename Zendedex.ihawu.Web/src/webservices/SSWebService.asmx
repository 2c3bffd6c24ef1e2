<%@ WebService Language="C#" Class="Zendedex.ihawu.Web.webservices.SSWebService, Zendedex.ihawu.Web" %>
