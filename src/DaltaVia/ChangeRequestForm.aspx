<%@ Page Title="Change Request" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="ChangeRequestForm.aspx.cs" Inherits="DaltaVia.contentPages.Member.MedicalSecurity.ContentPagesMemberMedicalSecurityChangeRequestForm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h2>Change Request</h2>
    <asp:LinkButton ID="buttonExit" runat="server" OnClick="Exit" CausesValidation="false">Exit to the request forms</asp:LinkButton>
    <asp:MultiView ID="MultiView" runat="server" ActiveViewIndex="0">
        <asp:View ID="ViewFindResults" runat="server">
            <p><asp:Button ID="buttonAddNew" runat="server" Text="Add New" OnClick="AddNew" CausesValidation="false" /></p>
            <asp:Repeater ID="Repeater2" runat="server" DataSourceID="DataSource">
                <HeaderTemplate><table><tr><th></th><th>Request #</th><th>Created</th><th>Account #</th><th>Account Name</th></tr></HeaderTemplate>
                <ItemTemplate><tr>
                    <td><asp:Button ID="btnModify" runat="server" Text="Modify" CommandArgument='<%# Eval("RequestID") %>' OnClick="Modify" CausesValidation="false" /></td>
                    <td><%# Eval("RequestID") %></td><td><%# Eval("CreatedDate") %></td><td><%# Eval("txtAccountNo") %></td><td><%# Eval("txtAccountName") %></td></tr></ItemTemplate>
                <FooterTemplate></table></FooterTemplate>
            </asp:Repeater>
        </asp:View>
        <asp:View ID="AddNewView" runat="server">
            <table>
                <tr><td>Dealer ID</td><td><asp:TextBox ID="txtDealerID" runat="server" ReadOnly="true" /></td></tr>
                <tr><td></td><td><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/DaltaVia/contentPages/Member/MedicalSecurityForms.aspx">All request forms</asp:HyperLink></td></tr>
                <tr><td>Created</td><td><asp:Label ID="txtCreatedDate" runat="server" /></td></tr>
                <tr><td>Account #</td><td><asp:TextBox ID="txtAccountNo" runat="server" MaxLength="20" />
                    <asp:RequiredFieldValidator ID="txtAccountNoRequiredfieldvalidator" runat="server" ControlToValidate="txtAccountNo" ErrorMessage="Account # is required." Text="*" Display="Dynamic" />
                    <asp:RegularExpressionValidator ID="valAccountNo" runat="server" ControlToValidate="txtAccountNo" ValidationExpression="[A-Za-z0-9\-]{1,20}" ErrorMessage="Account # may hold letters, digits and dashes only." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Account Name</td><td><asp:TextBox ID="txtAccountName" runat="server" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator2" runat="server" ControlToValidate="txtAccountName" ErrorMessage="Account Name is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Address Update</td><td><asp:CheckBox ID="chkAddressUpdate" runat="server" /></td></tr>
                <tr><td>Name Change</td><td><asp:CheckBox ID="chkNameChange" runat="server" /></td></tr>
                <tr><td>Other</td><td><asp:CheckBox ID="chkOther" runat="server" /></td></tr>
                <tr><td>Add LTT</td><td><asp:CheckBox ID="chkAddLTT" runat="server" /></td></tr>
                <tr><td>Delete LTT</td><td><asp:CheckBox ID="chkDelLTT" runat="server" /></td></tr>
                <tr><td>New Address</td><td><asp:TextBox ID="txtNewAddress" runat="server" MaxLength="100" /></td></tr>
                <tr><td>New Phone</td><td><asp:TextBox ID="txtNewPhone" runat="server" MaxLength="20" /></td></tr>
                <tr><td>New County 911</td><td><asp:TextBox ID="txtNewCounty911" runat="server" MaxLength="50" /></td></tr>
                <tr><td>Updated Name</td><td><asp:TextBox ID="txtUpdatedName" runat="server" MaxLength="50" /></td></tr>
                <tr><td>Submitted By</td><td><asp:TextBox ID="txtSubmittedBy" runat="server" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator3" runat="server" ControlToValidate="txtSubmittedBy" ErrorMessage="Submitted By is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>E-mail</td><td><asp:TextBox ID="txtEmail" runat="server" MaxLength="100" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator4" runat="server" ControlToValidate="txtEmail" ErrorMessage="E-mail is required." Text="*" Display="Dynamic" />
                    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtEmail" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="E-mail is not valid." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Comments</td><td><asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td></tr>
            </table>
            <asp:TextBox ID="txtRequestID" runat="server" style="display:none" />
            <asp:TextBox ID="txtReadByRep" runat="server" style="display:none" />
            <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="Cancel" CausesValidation="false" />
            <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="Submit" />
            <asp:ValidationSummary ID="Validationsummary1" runat="server" />
        </asp:View>
    </asp:MultiView>
    <asp:SqlDataSource ID="DataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" SelectCommand=" exec GetChangeRequestList @DealerID = @DealerID ">
        <SelectParameters><asp:Parameter Name="DealerID" /></SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
