<%@ Control Language="C#" Inherits="user_controls_NotatTaxCalc" %>
<div id="notatTaxCalc"></div>
