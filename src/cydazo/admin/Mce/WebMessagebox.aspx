<%@ Page Language="C#" AutoEventWireup="true" CodeFile="WebMessagebox.aspx.cs" Inherits="adminZ_Mce_WebMessagebox" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>提示信息</title>
</head>
<body>
    <p><%= GetGlobalResourceObject("Resource", "Message" + Request.QueryString["MessageStr"]) %></p>
    <p><a href="WLogin.aspx">返回登录</a></p>
</body>
</html>
