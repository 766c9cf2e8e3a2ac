<%@ Application Codebehind="Global.asax.cs" Inherits="AppForDynamicControls.Global" Language="C#" %>
