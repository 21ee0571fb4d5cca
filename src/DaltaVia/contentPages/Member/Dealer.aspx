<%@ Page Title="Dealer Home" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="ContentPagesMemberDealer.aspx.cs" Inherits="DaltaVia.contentPages.Member.ContentPagesMemberDealer" %>
<asp:Content ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgDealersHOME" runat="server" ImageUrl="~/Images/DealersHome.jpg" AlternateText="Dealer Home" />
    <asp:Image ID="imgTab_End" runat="server" ImageUrl="~/Images/Tab_End.gif" AlternateText="" />
    <asp:Image ID="img1x1" runat="server" ImageUrl="~/Images/1x1.gif" AlternateText="" />
    <p>Welcome, <%= Server.HtmlEncode(Convert.ToString(Session["FirstName"])) %> <%= Server.HtmlEncode(Convert.ToString(Session["LastName"])) %>.</p>
    <p>
        Member:
        <asp:DropDownList ID="DropDown1" runat="server" AutoPostBack="true" DataTextField="Name" DataValueField="MemberID"
            OnSelectedIndexChanged="DropDown1_OnSelectedIndexChanged" />
    </p>
</asp:Content>
