<%@ Application Codebehind="Global.asax.cs" Inherits="EventRegister1.MvcApplication" Language="C#" %>
