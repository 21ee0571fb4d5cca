<%@ Page Title="Latest Forms" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="Member_LatestForms.aspx.cs" Inherits="contentPages_Member_LatestForms" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgMemberInfo" runat="server" ImageUrl="~/Images/MemberInfo.gif" AlternateText="Latest Forms" />
    <p>The latest versions of the forms members send us:</p>
    <ul>
        <li><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="https://portal.example/uploads/Forms/MemberInformation.pdf">Member information form</asp:HyperLink> <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/pdf.gif" AlternateText="PDF" /></li>
        <li><asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="https://portal.example/uploads/Forms/ContactChange.pdf">Contact change form</asp:HyperLink> <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/pdf.gif" AlternateText="PDF" /></li>
        <li><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="https://portal.example/uploads/Forms/OutageProcedures.pdf">Outage procedures form</asp:HyperLink> <asp:Image ID="Image4" runat="server" ImageUrl="~/Images/pdf.gif" AlternateText="PDF" /></li>
        <li><asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="https://portal.example/uploads/Forms/AfterHoursCallList.pdf">After-hours call list</asp:HyperLink> <asp:Image ID="Image3" runat="server" ImageUrl="~/Images/pdf.gif" AlternateText="PDF" /></li>
        <li><asp:HyperLink ID="HyperLink5" runat="server" NavigateUrl="https://portal.example/uploads/Forms/TextingAgreement.pdf">Texting service agreement</asp:HyperLink> <asp:Image ID="Image5" runat="server" ImageUrl="~/Images/pdf.gif" AlternateText="PDF" /></li>
        <li><asp:HyperLink ID="HyperLink7" runat="server" NavigateUrl="~/DaltaVia/ChangeRequestForm.aspx">Change request</asp:HyperLink> <asp:Image ID="Image7" runat="server" ImageUrl="~/Images/form.gif" AlternateText="Form" /></li>
        <li><asp:HyperLink ID="HyperLink8" runat="server" NavigateUrl="~/DaltaVia/DeleteRequestForm.aspx">Delete request</asp:HyperLink> <asp:Image ID="Image8" runat="server" ImageUrl="~/Images/form.gif" AlternateText="Form" /></li>
    </ul>
</asp:Content>
