<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>系统维护</title>
</head>
<body>
    <h2>系统维护中，预计 <%= Server.HtmlEncode(Request.QueryString["UpdateTime"]) %> 完成</h2>
    <p><%= Server.HtmlEncode(Request.QueryString["Message"]) %></p>
</body>
</html>
