<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucTransferMoney" %>
<asp:RadioButton ID="rbMyAccount" runat="server" GroupName="TransferTo" Checked="true" AutoPostBack="true"
    OnCheckedChanged="rbAccount_OnCheckedChanged" Text="към моя подсметка" />
<asp:RadioButton ID="rbOtherAccount" runat="server" GroupName="TransferTo" AutoPostBack="true"
    OnCheckedChanged="rbAccount_OnCheckedChanged" Text="към друг потребител" /><br />
<asp:Label ID="lblAccountName" runat="server" Text="Получател:" />
<asp:DropDownList ID="ddlAccount" runat="server" />
<asp:TextBox ID="txtAccount" runat="server" Visible="false" /><br />
<asp:Label ID="lblMoney" runat="server" Text="Сума (лв.):" />
<asp:TextBox ID="txtMoney" runat="server" /><br />
<asp:Label ID="lblPass" runat="server" Text="Парола:" />
<asp:TextBox ID="txtPass" runat="server" TextMode="Password" /><br />
<asp:Label ID="lblInfo" runat="server" />
