<%@ Page Title="Service Excellence Inquiry" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="MemberServiceExcellenceEmailForm.aspx.cs" Inherits="DaltaVia.contentPages.Member.MemberServiceExcellenceEmailForm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <p>Send an inquiry to the Service Excellence team. Leave the contact fields empty to be contacted yourself.</p>
    <table class="form">
        <tr><td>Date:</td><td><asp:Label ID="emaildate" runat="server" /></td></tr>
        <tr><td>Utility:</td><td><asp:Label ID="utility" runat="server" /></td></tr>
        <tr><td>Name:</td><td><asp:Label ID="profileName" runat="server" /></td>
            <td>Contact name:</td><td><asp:TextBox ID="AltContactName" runat="server" MaxLength="100" /></td></tr>
        <tr><td>Phone:</td><td><asp:Label ID="profilePhone" runat="server" /></td>
            <td>Contact phone:</td><td><asp:TextBox ID="AltContactPhone" runat="server" MaxLength="20" /></td></tr>
        <tr><td>E-mail:</td><td><asp:Label ID="profileEmail" runat="server" /></td>
            <td>Contact e-mail:</td><td><asp:TextBox ID="AltContactEmail" runat="server" MaxLength="100" /></td></tr>
    </table>
    <p>Inquiry:<br /><asp:TextBox ID="ProblemDescription" runat="server" TextMode="MultiLine" Rows="8" Columns="80" /></p>
    <div id="security" runat="server">Files for the inquiry: <input type="file" id="uploadFiles" multiple="multiple" onchange="uploadInquiryFiles(this)" /></div>
    <div id="filesAdded" runat="server"></div>
    <asp:Button ID="submit" runat="server" Text="Submit" OnClick="SubmitButton" />
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="PageScriptsContent" runat="server">
    <script type="text/javascript">
        // Each chosen file goes to the upload page; the form is then posted back to list them.
        function uploadInquiryFiles(input) {
            var pending = input.files.length;
            for (var i = 0; i < input.files.length; i++) {
                var data = new FormData();
                data.append('file', input.files[i]);
                var request = new XMLHttpRequest();
                request.open('POST', '<%= ResolveUrl("~/DaltaVia/contentPages/Member/PNSManagement/fileUploadInfoPages.aspx") %>');
                request.onloadend = function () { if (--pending === 0) document.forms[0].submit(); };
                request.send(data);
            }
        }
    </script>
</asp:Content>
