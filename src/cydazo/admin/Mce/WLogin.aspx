<%@ Page Language="C#" AutoEventWireup="true" CodeFile="WLogin.aspx.cs" Inherits="adminZ_Mce_WLogin" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= mCoName %></title>
</head>
<body>
    <form id="form1" runat="server">
        <h2><%= mCoName %></h2>
        <p>帐号 <input type="text" id="TxtUsername" runat="server" /></p>
        <p>密码 <input type="password" id="TxtPassword" runat="server" /></p>
        <asp:Button ID="CmdLongin" runat="server" Text="登录" OnClick="CmdLongin_Click" />
    </form>
</body>
</html>
