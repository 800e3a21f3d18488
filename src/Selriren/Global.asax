<%@ Application Codebehind="Global.asax.cs" Inherits="Selriren.MvcApplication" Language="C#" %>
