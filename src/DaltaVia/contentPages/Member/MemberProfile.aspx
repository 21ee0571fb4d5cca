<%@ Page Title="Profile" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="MemberProfile.aspx.cs" Inherits="DaltaVia.contentPages.Member.ContentPagesMemberProfile" %>
<asp:Content ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgMemberDealerProfile" runat="server" ImageUrl="~/Images/MemberDealerProfile.jpg" AlternateText="Profile" />
    <asp:SqlDataSource ID="ProfileDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>"
        SelectCommand="GetMemberContactEdit" SelectCommandType="StoredProcedure">
        <SelectParameters>
            <asp:SessionParameter Name="MemberContactId" SessionField="MemberContactId" Type="Int32" />
        </SelectParameters>
    </asp:SqlDataSource>
    <div id="Message" runat="server" style="color: red"></div>
    <asp:DataList ID="ProfileDataList" runat="server" OnEditCommand="ProfileDataList_Edit"
        OnCancelCommand="ProfileDataList_Cancel" OnUpdateCommand="ProfileDataList_Update">
        <ItemTemplate>
            <table>
                <tr><td>Name</td><td><%# Eval("Salutation") %> <%# Eval("FirstName") %> <%# Eval("LastName") %></td></tr>
                <tr><td>Title</td><td><%# Eval("Title") %></td></tr>
                <tr><td>E-mail</td><td><%# Eval("Email") %></td></tr>
                <tr><td>Address</td><td><%# Eval("MailingAddress1") %> <%# Eval("MailingAddress2") %>, <%# Eval("MailingCity") %>, <%# Eval("MailingState") %> <%# Eval("MailingZip") %> <%# Eval("MailingCountry") %></td></tr>
                <tr><td>Phone</td><td><%# Eval("Phone") %></td></tr>
                <tr><td>Mobile</td><td><%# Eval("Mobile") %></td></tr>
                <tr><td>Fax</td><td><%# Eval("Fax") %></td></tr>
                <tr><td>E-news</td><td><%# Convert.ToBoolean(Eval("ENewsSubscription")) ? "Subscribed" : "Not subscribed" %></td></tr>
            </table>
            <asp:LinkButton ID="EditButton" runat="server" CommandName="edit" Text="Edit" />
        </ItemTemplate>
        <EditItemTemplate>
            <table>
                <tr><td>Salutation</td><td><asp:TextBox ID="SalutationTextBox" runat="server" Text='<%# Eval("Salutation") %>' /></td></tr>
                <tr><td>First name</td><td><asp:TextBox ID="FirstNameTextBox" runat="server" Text='<%# Eval("FirstName") %>' /></td></tr>
                <tr><td>Last name</td><td><asp:TextBox ID="LastNameTextBox" runat="server" Text='<%# Eval("LastName") %>' /></td></tr>
                <tr><td>Title</td><td><asp:TextBox ID="TitleTextBox" runat="server" Text='<%# Eval("Title") %>' /></td></tr>
                <tr><td>E-mail</td><td><asp:TextBox ID="Email1TextBox" runat="server" Text='<%# Eval("Email") %>' /></td></tr>
                <tr><td>Confirm e-mail</td><td><asp:TextBox ID="Email2TextBox" runat="server" Text='<%# Eval("Email") %>' /></td></tr>
                <tr><td>Address</td><td><asp:TextBox ID="MailingAddress1TextBox" runat="server" Text='<%# Eval("MailingAddress1") %>' /></td></tr>
                <tr><td></td><td><asp:TextBox ID="MailingAddress2TextBox" runat="server" Text='<%# Eval("MailingAddress2") %>' /></td></tr>
                <tr><td>City</td><td><asp:TextBox ID="CityTextBox" runat="server" Text='<%# Eval("MailingCity") %>' /></td></tr>
                <tr><td>State</td><td><asp:TextBox ID="StateTextBox" runat="server" Text='<%# Eval("MailingState") %>' /></td></tr>
                <tr><td>Zip</td><td><asp:TextBox ID="ZipTextBox" runat="server" Text='<%# Eval("MailingZip") %>' /></td></tr>
                <tr><td>Country</td><td><asp:TextBox ID="MailingCountryTextBox" runat="server" Text='<%# Eval("MailingCountry") %>' /></td></tr>
                <tr><td>Phone</td><td><asp:TextBox ID="PhoneTextBox" runat="server" Text='<%# Eval("Phone") %>' /></td></tr>
                <tr><td>Mobile</td><td><asp:TextBox ID="MobileTextBox" runat="server" Text='<%# Eval("Mobile") %>' /></td></tr>
                <tr><td>Fax</td><td><asp:TextBox ID="FaxTextBox" runat="server" Text='<%# Eval("Fax") %>' /></td></tr>
                <tr><td>E-news</td><td><asp:CheckBox ID="ENewsSubscriptionCheckBox" runat="server" Checked='<%# Convert.ToBoolean(Eval("ENewsSubscription")) %>' /></td></tr>
            </table>
            <asp:LinkButton ID="UpdateButton" runat="server" CommandName="update" Text="Update" />
            <asp:LinkButton ID="CancelButton" runat="server" CommandName="cancel" Text="Cancel" CausesValidation="false" />
        </EditItemTemplate>
    </asp:DataList>
    <p><asp:HyperLink ID="ResetPasswordLink" runat="server" NavigateUrl="~/DaltaVia/contentPages/Member/MemberResetPassword.aspx">Change password</asp:HyperLink></p>
</asp:Content>
