<%@ Page Title="Information Pages" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="InformationPages.aspx.cs" Inherits="DaltaVia.contentPages.Member.InformationPages" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Repeater runat="server" DataSourceID="InformationNodesSource">
        <HeaderTemplate><ul class="nav nav-pills"></HeaderTemplate>
        <ItemTemplate>
            <li><a href='InformationPages.aspx?NodeKey=<%# HttpUtility.UrlEncode(Convert.ToString(Eval("NodeKey"))) %>'><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("TabText"))) %></a></li>
        </ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <asp:SqlDataSource ID="InformationNodesSource" runat="server" ConnectionString="<%$ ConnectionStrings:LANSARALinkSQL %>"
        SelectCommand="SELECT NodeKey, TabText FROM RtfInfo r WHERE UtilityId = @UtilityId AND SubPage = 0 AND RtfPage = (SELECT MIN(RtfPage) FROM RtfInfo WHERE UtilityId = r.UtilityId AND NodeKey = r.NodeKey AND SubPage = 0) ORDER BY RtfPage">
        <SelectParameters>
            <asp:SessionParameter Name="UtilityId" SessionField="UtilityId" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:Repeater runat="server" DataSourceID="InformationTopPagesListSource">
        <ItemTemplate>
            <%# SetHeeder(Convert.ToString(Eval("TabText")), Convert.ToString(Eval("SubPage"))) %>
            <div class="rtfPage"><%# GetConvertRtfToHtml(Convert.ToString(Eval("RtfText"))) %></div>
        </ItemTemplate>
    </asp:Repeater>
    <asp:SqlDataSource ID="InformationTopPagesListSource" runat="server" ConnectionString="<%$ ConnectionStrings:LANSARALinkSQL %>" />
</asp:Content>
