<%@ Page Title="Disconnects for Non-Pay" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="CRCLinkDNPOld.aspx.cs" Inherits="DaltaVia.contentPages.Member.CRCLinkDNPOld" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgDNP" runat="server" ImageUrl="~/Images/DNP.gif" AlternateText="Disconnects for Non-Pay" />
    <asp:MultiView ID="MultiViewTabs" runat="server" ActiveViewIndex="0">
        <asp:View ID="TabsView1" runat="server">
            <asp:LinkButton ID="ListAllDNPLink" runat="server" OnCommand="ShowView" CommandArgument="0">List All DNP</asp:LinkButton> |
            <asp:LinkButton ID="AddNewDNPLink" runat="server" OnCommand="ShowView" CommandArgument="1">Add New DNP</asp:LinkButton> |
            <asp:LinkButton ID="ExportBtn" runat="server" OnClick="ExportButton_OnClick">Export to Excel</asp:LinkButton>
            <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/excel.gif" AlternateText="Excel" />
        </asp:View>
        <asp:View ID="TabsView2" runat="server">
            <asp:LinkButton ID="LinkButton1" runat="server" OnCommand="ShowView" CommandArgument="0">List All DNP</asp:LinkButton> |
            <asp:LinkButton ID="LinkButton2" runat="server" OnCommand="ShowView" CommandArgument="1">Add New DNP</asp:LinkButton>
        </asp:View>
    </asp:MultiView>
    <asp:MultiView ID="MultiViewContent" runat="server" ActiveViewIndex="0">
        <asp:View ID="ContentView1" runat="server">
            <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="ConsumerId" AutoGenerateColumns="false"
                OnRowDataBound="GridView1_RowDataBound" EmptyDataText="There are no disconnect notices.">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate><asp:ImageButton ID="ButtonDelete" runat="server" CommandName="Delete" ImageUrl="~/Images/delete.gif" AlternateText="Delete" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Account" HeaderText="Account" />
                    <asp:BoundField DataField="Name" HeaderText="Name" />
                    <asp:BoundField DataField="Notice" HeaderText="Notice" />
                    <asp:BoundField DataField="last_chg" HeaderText="Last Changed" />
                    <asp:BoundField DataField="last_usr" HeaderText="Changed By" />
                </Columns>
            </asp:GridView>
            <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:CRCLinkSQL %>">
                <DeleteParameters><asp:SessionParameter Name="UtilityId" SessionField="UtilityId" /></DeleteParameters>
            </asp:SqlDataSource>
        </asp:View>
        <asp:View ID="ContentView2" runat="server">
            Account <asp:TextBox ID="AccountTextBox" runat="server" />
            Phone <asp:TextBox ID="PhoneTextBox" runat="server" />
            Name <asp:TextBox ID="NameTextBox" runat="server" />
            <asp:LinkButton ID="SearchBtn" runat="server" OnClick="SearchButton_OnClick">Search</asp:LinkButton>
        </asp:View>
        <asp:View ID="ContentView3" runat="server">
            <asp:GridView ID="GridView2" runat="server" DataSourceID="SqlDataSource2" DataKeyNames="PrKey" AutoGenerateColumns="false"
                AllowSorting="true" OnSorting="GridView2_OnSorting" EmptyDataText="No consumer matches.">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate><asp:LinkButton ID="SelectConsumerButton" runat="server" OnClick="SelectConsumerButton_OnClick">Select</asp:LinkButton></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Account" HeaderText="Account" SortExpression="Account" />
                    <asp:BoundField DataField="Name" HeaderText="Name" SortExpression="Name" />
                    <asp:BoundField DataField="Phone" HeaderText="Phone" SortExpression="Phone" />
                </Columns>
            </asp:GridView>
            <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:CRCLinkSQL %>" />
        </asp:View>
        <asp:View ID="ContentView4" runat="server">
            <asp:DetailsView ID="AddDNPDetailsView1" runat="server" DataSourceID="SqlDataSource3" DataKeyNames="PrKey" AutoGenerateRows="true"
                OnDataBound="AddDNPDetailsView1_RowDataBound">
                <Fields>
                    <asp:TemplateField HeaderText="Notice">
                        <ItemTemplate>
                            <asp:TextBox ID="DNPNoticeTextBox1" runat="server" TextMode="MultiLine" Rows="3" />
                            <asp:Button ID="AddDNPButton" runat="server" Text="Add DNP" OnClick="AddDNPButton_OnClick" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Fields>
            </asp:DetailsView>
            <asp:SqlDataSource ID="SqlDataSource3" runat="server" ConnectionString="<%$ ConnectionStrings:CRCLinkSQL %>" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
