<%@ Page Title="Marketing Materials" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="MarketingMaterials.aspx.cs" Inherits="DaltaVia.contentPages.Member.MarketingMaterials" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <p>Service Excellence marketing pieces ready for your members:</p>
    <ajaxToolkit:Accordion ID="Accordion1" runat="server" OnLoad="Accordion1_Load" HeaderCssClass="accordionHeader" ContentCssClass="accordionContent" SelectedIndex="0">
        <Panes>
            <ajaxToolkit:AccordionPane ID="AccordionPane1" runat="server">
                <Header>Bill Stuffers</Header>
                <Content><asp:Literal ID="billStuffers" runat="server" /></Content>
            </ajaxToolkit:AccordionPane>
            <ajaxToolkit:AccordionPane ID="AccordionPane2" runat="server">
                <Header>Print Ads</Header>
                <Content><asp:Literal ID="printAds" runat="server" /></Content>
            </ajaxToolkit:AccordionPane>
            <ajaxToolkit:AccordionPane ID="AccordionPane3" runat="server">
                <Header>Web Ads</Header>
                <Content><asp:Literal ID="webAds" runat="server" /></Content>
            </ajaxToolkit:AccordionPane>
        </Panes>
    </ajaxToolkit:Accordion>
    <p><asp:HyperLink ID="HyperLink5" runat="server" NavigateUrl="~/ServiceExcellenceContacts.aspx">Questions? Contact Service Excellence</asp:HyperLink></p>
</asp:Content>
