<%@ Page Language="C#" AutoEventWireup="true" CodeFile="mainlogout.aspx.cs" Inherits="adminZ_Mce_mainlogout" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>已退出</title>
</head>
<body>
    <p>您已退出系统。</p>
    <p><a href="WLogin.aspx">重新登录</a></p>
</body>
</html>
