<%@ Page Title="Member News" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="MemberNews.aspx.cs" Inherits="contentPages_Member_MemberNews" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="mMemberNewsImage" runat="server" ImageUrl="~/Images/mMemberNews.gif" AlternateText="Member News" />
    <asp:Image ID="imgTab_End" runat="server" ImageUrl="~/Images/Tab_End.gif" AlternateText="" />
    <asp:Image ID="img1x1" runat="server" ImageUrl="~/Images/1x1.gif" AlternateText="" />
    <asp:Repeater ID="NewsRepeater" runat="server" DataSourceID="NewsDataSource">
        <HeaderTemplate><ul class="news"></HeaderTemplate>
        <ItemTemplate>
            <li><%# Eval("DateCreated") %> - <asp:HyperLink runat="server" NavigateUrl='<%# "~/MemberNewsDetails.aspx?NewsID=" + Eval("NewsID") %>' Text='<%# Eval("HeadLine") %>' />
                (<%# Eval("DivisionNameFull") %>)</li>
        </ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <asp:SqlDataSource ID="NewsDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>"
        SelectCommand="select n.NewsID, convert(varchar, n.DateCreated, 101) as DateCreated, n.HeadLine, d.DivisionNameFull from News n, Divisions d where n.DivisionID = d.DivisionID and n.MemberOnly = d.MemberOnly and n.MemberOnly = 1 order by n.DateCreated desc, n.NewsID desc" />
</asp:Content>
