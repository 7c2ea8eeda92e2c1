<%@ Control Language="C#" Inherits="user_controls_ucAddPic" %>
<asp:FileUpload ID="txtFile" runat="server" />
