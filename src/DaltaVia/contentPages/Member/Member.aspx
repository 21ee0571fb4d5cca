<%@ Page Title="Member Home" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="Member.aspx.cs" Inherits="DaltaVia.contentPages.Member.ContentPagesMember" %>
<asp:Content ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgMetrcisHOME" runat="server" ImageUrl="~/Images/MemberHome.jpg" AlternateText="Member Home" />
    <p>Welcome, <%= Server.HtmlEncode(Convert.ToString(Session["FirstName"])) %> <%= Server.HtmlEncode(Convert.ToString(Session["LastName"])) %>.</p>
    <p>
        Utility:
        <asp:DropDownList ID="DropDown1" runat="server" AutoPostBack="true" DataTextField="Name" DataValueField="MemberID"
            OnSelectedIndexChanged="DropDown1_OnSelectedIndexChanged" />
    </p>
</asp:Content>
