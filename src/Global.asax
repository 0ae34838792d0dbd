<%@ Application Codebehind="Global.asax.cs" Inherits="OnlineStore.MvcApplication" Language="C#" %>
