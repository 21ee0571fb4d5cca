<%@ Page Title="Standard Auto Client" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="ContentPagesMemberMedicalSecurityStandardAutoClientForm.aspx.cs" Inherits="DaltaVia.contentPages.Member.MedicalSecurity.ContentPagesMemberMedicalSecurityStandardAutoClientForm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h2>Standard Auto Client</h2>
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
                <tr><td>Created</td><td><asp:Label ID="txtCreatedDate" runat="server" /></td></tr>
                <tr><td>Account #</td><td><asp:TextBox ID="txtAccountNo" runat="server" MaxLength="20" />
                    <asp:RequiredFieldValidator ID="txtAccountNoRequiredfieldvalidator" runat="server" ControlToValidate="txtAccountNo" ErrorMessage="Account # is required." Text="*" Display="Dynamic" />
                    <asp:RegularExpressionValidator ID="valAccountNo" runat="server" ControlToValidate="txtAccountNo" ValidationExpression="[A-Za-z0-9\-]{1,20}" ErrorMessage="Account # may hold letters, digits and dashes only." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Account Name</td><td><asp:TextBox ID="txtAccountName" runat="server" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator2" runat="server" ControlToValidate="txtAccountName" ErrorMessage="Account Name is required." Text="*" Display="Dynamic" /></td></tr>
            </table>
            <asp:Table ID="ClientTable" runat="server"><asp:TableHeaderRow><asp:TableHeaderCell>#</asp:TableHeaderCell><asp:TableHeaderCell>Client Name</asp:TableHeaderCell><asp:TableHeaderCell>Client Address</asp:TableHeaderCell></asp:TableHeaderRow></asp:Table>
            <asp:Button ID="AddClientButton" runat="server" Text="Add Row" OnClick="AddClientButton_Click" CausesValidation="false" />
            <asp:Button ID="DeleteClientButton" runat="server" Text="Delete Last Row" OnClick="DeleteClientButton_Click" CausesValidation="false" />
            <table>
                <tr><td>Send Text</td><td><asp:CheckBox ID="chkSendText" runat="server" /></td></tr>
                <tr><td>Call Responder</td><td><asp:CheckBox ID="chkCallResponder" runat="server" /></td></tr>
                <tr><td>Check-in Time</td><td><asp:RadioButtonList ID="optCheckinTime" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem>8:00 AM</asp:ListItem><asp:ListItem>9:00 AM</asp:ListItem><asp:ListItem>10:00 AM</asp:ListItem><asp:ListItem>11:00 AM</asp:ListItem></asp:RadioButtonList>
                    <asp:RequiredFieldValidator runat="server" ControlToValidate="optCheckinTime" ErrorMessage="Check-in Time is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Call Next Responder</td><td><asp:RadioButtonList ID="optNextResponder" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
                    <asp:RequiredFieldValidator runat="server" ControlToValidate="optNextResponder" ErrorMessage="Call Next Responder is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Call Attempts</td><td><asp:RadioButtonList ID="optCallTimes" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem></asp:RadioButtonList>
                    <asp:RequiredFieldValidator runat="server" ControlToValidate="optCallTimes" ErrorMessage="Call Attempts is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><th colspan="2">Notify the customer of</th></tr>
                <tr><td>Power Failure</td><td><asp:CheckBox ID="chkPower" runat="server" /></td></tr>
                <tr><td>General Alarm</td><td><asp:CheckBox ID="chkGeneral" runat="server" /></td></tr>
                <tr><td>Temperature</td><td><asp:CheckBox ID="chkTemp" runat="server" /></td></tr>
                <tr><td>Pressure</td><td><asp:CheckBox ID="chkPressure" runat="server" /></td></tr>
                <tr><td>Other</td><td><asp:CheckBox ID="chkCustOther" runat="server" /></td></tr>
                <tr><th colspan="2">Notify the dealer of</th></tr>
                <tr><td>Low Battery</td><td><asp:CheckBox ID="chkBattery" runat="server" /></td></tr>
                <tr><td>Trouble</td><td><asp:CheckBox ID="chkTrouble" runat="server" /></td></tr>
                <tr><td>Supervisory</td><td><asp:CheckBox ID="chkSupervisory" runat="server" /></td></tr>
                <tr><td>Other</td><td><asp:CheckBox ID="chkDealerOther" runat="server" /></td></tr>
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
    <asp:SqlDataSource ID="DataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" SelectCommand=" exec GetStandardAutoClientList @DealerID = @DealerID ">
        <SelectParameters><asp:Parameter Name="DealerID" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="ClientDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" />
</asp:Content>
