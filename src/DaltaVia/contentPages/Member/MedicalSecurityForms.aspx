<%@ Page Title="Request Forms" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h2 id="member">Central-Station Request Forms</h2>
    <ul>
        <li><a href="<%= ResolveUrl("~/DaltaVia/contentPages/Member/MedicalSecurity/ActiveNotificationForm.aspx") %>">Active Notification</a></li>
        <li><a href="<%= ResolveUrl("~/DaltaVia/contentPages/Member/MedicalSecurity/InactiveNotificationForm.aspx") %>">Inactive Notification</a></li>
        <li><a href="<%= ResolveUrl("~/DaltaVia/ChangeRequestForm.aspx") %>">Change Request</a></li>
        <li><a href="<%= ResolveUrl("~/DaltaVia/contentPages/Member/MedicalSecurity/FutureChangeRequestForm.aspx") %>">Future Change Request</a></li>
        <li><a href="<%= ResolveUrl("~/DaltaVia/DeleteRequestForm.aspx") %>">Delete Request</a></li>
        <li><a href="<%= ResolveUrl("~/DaltaVia/contentPages/Member/MedicalSecurity/ResponderChangeForm.aspx") %>">Responder Change</a></li>
        <li><a href="<%= ResolveUrl("~/DaltaVia/contentPages/Member/MedicalSecurity/AdditionalZoneInfoForm.aspx") %>">Additional Zone Info</a></li>
        <li><a href="<%= ResolveUrl("~/DaltaVia/contentPages/Member/MedicalSecurity/MedicalNotificationForm.aspx") %>">Medical Notification</a></li>
        <li><a href="<%= ResolveUrl("~/DaltaVia/contentPages/Member/MedicalSecurity/SecurityNotificationForm.aspx") %>">Security Notification</a></li>
        <li><a href="<%= ResolveUrl("~/DaltaVia/contentPages/Member/MedicalSecurity/StandardEnvironmentalNotificationForm.aspx") %>">Standard Environmental Notification</a></li>
        <li><a href="<%= ResolveUrl("~/DaltaVia/contentPages/Member/MedicalSecurity/ContentPagesMemberMedicalSecurityStandardAutoClientForm.aspx") %>">Standard Auto Client</a></li>
    </ul>
</asp:Content>
