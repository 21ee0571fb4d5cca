<%@ Page Title="It's Not Easy Being Me" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="Video2007.aspx.cs" Inherits="DaltaVia.contentPages.ContentPagesVideo2007" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>It's Not Easy Being Me</h1>
    <asp:Image ID="imgTab_End" runat="server" ImageUrl="~/Images/tab_end.gif" AlternateText="" />
    <p><a href="<%= VideoSource %>">Watch the video</a></p>
    <asp:Image ID="img1x1" runat="server" ImageUrl="~/Images/1x1.gif" AlternateText="" />
</asp:Content>
