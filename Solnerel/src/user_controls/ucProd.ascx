<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucProd" %>
<div id="ucProd"></div>
