<%@ Page Title="Photo Gallery" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="PhotoGallery.aspx.cs" Inherits="contentPages_Member_PhotoGallery" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgPhotGal" runat="server" ImageUrl="~/Images/PhotoGallery.gif" AlternateText="Photo Gallery" />
    <asp:Image ID="imgTab_End" runat="server" ImageUrl="~/Images/Tab_End.gif" AlternateText="" />
    <asp:Image ID="img1x1" runat="server" ImageUrl="~/Images/1x1.gif" AlternateText="" />
    <p>Photos from member meetings and events. Choose an album:</p>
    <ul>
        <li><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="https://portal.example/uploads/PhotoGallery/AnnualMeeting/">Annual Meeting</asp:HyperLink> <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/PhotoGallery/AnnualMeeting.jpg" AlternateText="Annual Meeting" /></li>
        <li><asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="https://portal.example/uploads/PhotoGallery/UserConference/">User Conference</asp:HyperLink> <asp:Image ID="Image4" runat="server" ImageUrl="~/Images/PhotoGallery/UserConference.jpg" AlternateText="User Conference" /></li>
        <li><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="https://portal.example/uploads/PhotoGallery/BoardofDirectors/">Board of Directors</asp:HyperLink> <asp:Image ID="Image6" runat="server" ImageUrl="~/Images/PhotoGallery/BoardofDirectors.jpg" AlternateText="Board of Directors" /></li>
        <li><asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="https://portal.example/uploads/PhotoGallery/ContactCenter/">Contact Center</asp:HyperLink> <asp:Image ID="Image8" runat="server" ImageUrl="~/Images/PhotoGallery/ContactCenter.jpg" AlternateText="Contact Center" /></li>
        <li><asp:HyperLink ID="HyperLink5" runat="server" NavigateUrl="https://portal.example/uploads/PhotoGallery/CentralStation/">Central Station</asp:HyperLink> <asp:Image ID="Image10" runat="server" ImageUrl="~/Images/PhotoGallery/CentralStation.jpg" AlternateText="Central Station" /></li>
        <li><asp:HyperLink ID="HyperLink6" runat="server" NavigateUrl="https://portal.example/uploads/PhotoGallery/TrainingDay/">Training Day</asp:HyperLink> <asp:Image ID="Image12" runat="server" ImageUrl="~/Images/PhotoGallery/TrainingDay.jpg" AlternateText="Training Day" /></li>
        <li><asp:HyperLink ID="HyperLink7" runat="server" NavigateUrl="https://portal.example/uploads/PhotoGallery/CommunityEvents/">Community Events</asp:HyperLink> <asp:Image ID="Image14" runat="server" ImageUrl="~/Images/PhotoGallery/CommunityEvents.jpg" AlternateText="Community Events" /></li>
    </ul>
</asp:Content>
