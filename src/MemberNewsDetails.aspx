<%@ Page Title="Member News" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="MemberNewsDetails.aspx.cs" Inherits="contentPages_Member_MemberNewsDetails" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <a name="top"></a>
    <asp:Image ID="mMemberNewsImage" runat="server" ImageUrl="~/Images/mMemberNews.gif" AlternateText="Member News" />
    <asp:Image ID="imgTab_End" runat="server" ImageUrl="~/Images/Tab_End.gif" AlternateText="" />
    <asp:Image ID="img1x1" runat="server" ImageUrl="~/Images/1x1.gif" AlternateText="" />
    <asp:Repeater ID="MemberNewsRepeater" runat="server" DataSourceID="MemberNewsDetailsDataSource">
        <ItemTemplate>
            <h2><%# Eval("HeadLine") %></h2>
            <p><%# Eval("DateCreatedFormatted") %> - <%# Eval("DivisionNameFull") %></p>
            <asp:Image runat="server" ImageUrl='<%# Eval("Image1") %>' Visible='<%# SetVisible(Convert.ToString(Eval("Image1"))) %>' AlternateText="" />
            <p><%# Eval("Story") %></p>
        </ItemTemplate>
    </asp:Repeater>
    <asp:SqlDataSource ID="MemberNewsDetailsDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" />
    <p><asp:HyperLink ID="top" runat="server" NavigateUrl="~/MemberNews.aspx">Back to Member News</asp:HyperLink></p>
</asp:Content>
