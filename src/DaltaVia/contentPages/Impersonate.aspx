<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Impersonate.aspx.cs" Inherits="DaltaVia.contentPages.ContentPagesImpersonate" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Impersonate</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>User: <asp:Label ID="past" runat="server" /></p>
    </form>
</body>
</html>
