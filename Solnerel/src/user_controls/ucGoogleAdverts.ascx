<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucGoogleAdverts" %>
<div style="width:180px;height:150px;border:1px solid #ccc;">Реклама</div>
