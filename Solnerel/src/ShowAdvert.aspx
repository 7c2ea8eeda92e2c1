<%@ Page Language="C#" Inherits="Solnerel.ShowAdvert" %>
