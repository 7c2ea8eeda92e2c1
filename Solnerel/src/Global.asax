<%@ Application Inherits="Solnerel.Global" Language="C#" %>
