<%@ Page Title="Surveys" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="Surveys.aspx.cs" Inherits="Surveys" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Surveys</h1>
    <p>Enter the passcode you were given to open the member surveys.</p>
    <asp:TextBox ID="PassCode" runat="server" />
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="CheckPassCode" />
    <asp:Panel ID="pnlMyPanel" runat="server" Visible="false">
        <ul>
            <li><asp:HyperLink ID="CC" runat="server" NavigateUrl="https://surveys.coop.example/ContactCenter">Contact Center survey</asp:HyperLink></li>
            <li><asp:HyperLink ID="CRCLINK" runat="server" NavigateUrl="https://surveys.coop.example/LANSARALink">LANSARALink survey</asp:HyperLink></li>
            <li><asp:HyperLink ID="CS" runat="server" NavigateUrl="https://surveys.coop.example/CentralStation">Central Station survey</asp:HyperLink></li>
            <li><asp:HyperLink ID="EnergyDispatch" runat="server" NavigateUrl="https://surveys.coop.example/EnergyDispatch">Energy Dispatch survey</asp:HyperLink></li>
            <li><asp:HyperLink ID="SEAnnualSurvey" runat="server" NavigateUrl="https://surveys.coop.example/ServiceExcellence">Service Excellence annual survey</asp:HyperLink></li>
        </ul>
    </asp:Panel>
</asp:Content>
