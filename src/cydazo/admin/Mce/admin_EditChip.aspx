<%@ Page Language="C#" AutoEventWireup="true" CodeFile="admin_EditChip.aspx.cs" Inherits="adminZ_Mce_admin_EditChip" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>修改注单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>注单号 <asp:Label ID="TableTit" runat="server" /></p>
        <p>会员 <asp:Label ID="DLParentAdminId" runat="server" /></p>
        <p>类型 <select id="SelectTm" runat="server"></select></p>
        <p>备注 <asp:TextBox ID="TxttmnoMemo" runat="server" /></p>
        <p>号码值 <asp:TextBox ID="TxttmnoValue" runat="server" /></p>
        <p>金额 <asp:TextBox ID="Txttmwinje" runat="server" /></p>
        <p>赔率 <asp:TextBox ID="TxttmplValue" runat="server" /></p>
        <input type="hidden" id="TxtItemValue" runat="server" />
        <input type="hidden" id="TxtChipType" runat="server" />
        <asp:Button ID="ButData" runat="server" Text="保存" OnClick="ButData_Click" />
    </form>
</body>
</html>
