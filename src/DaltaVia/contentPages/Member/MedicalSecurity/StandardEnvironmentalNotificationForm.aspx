<%@ Page Title="Standard Environmental Notification" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="StandardEnvironmentalNotificationForm.aspx.cs" Inherits="DaltaVia.contentPages.Member.MedicalSecurity.ContentPagesMemberMedicalSecurityStandardEnvironmentalNotificationForm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h2>Standard Environmental Notification</h2>
    <asp:LinkButton ID="buttonExit" runat="server" OnClick="Exit" CausesValidation="false">Exit to the request forms</asp:LinkButton>
    <asp:MultiView ID="MultiView" runat="server" ActiveViewIndex="0">
        <asp:View ID="ViewFindResults" runat="server">
            <p><asp:Button ID="buttonAddNew" runat="server" Text="Add New" OnClick="AddNew" CausesValidation="false" /></p>
            <asp:Repeater ID="Repeater2" runat="server" DataSourceID="DataSource">
                <HeaderTemplate><table><tr><th></th><th>Request #</th><th>Date</th><th>Account #</th><th>Account Name</th><th>Active</th></tr></HeaderTemplate>
                <ItemTemplate><tr>
                    <td><asp:Button ID="btnModify" runat="server" Text="Modify" CommandArgument='<%# Eval("RequestID") %>' OnClick="Modify" CausesValidation="false" /></td>
                    <td><%# Eval("RequestID") %></td><td><%# Eval("txtDate") %></td><td><%# Eval("txtAccountNo") %></td><td><%# Eval("txtAccountName") %></td><td><%# Eval("txtActiveDate") %></td></tr></ItemTemplate>
                <FooterTemplate></table></FooterTemplate>
            </asp:Repeater>
        </asp:View>
        <asp:View ID="AddNewView" runat="server">
            <table>
                <tr><td>New or Update</td><td><asp:RadioButtonList ID="optUpdate" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem>New</asp:ListItem><asp:ListItem>Update</asp:ListItem></asp:RadioButtonList>
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator1" runat="server" ControlToValidate="optUpdate" ErrorMessage="New or Update is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Date</td><td><asp:Label ID="txtDate" runat="server" /></td></tr>
                <tr><td>Active Date</td><td>
                    <asp:TextBox ID="txtActiveDate" runat="server" MaxLength="10" />
                    <asp:ImageButton ID="Image1" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
                    <ajaxToolkit:CalendarExtender ID="calendarButtonExtender" runat="server" TargetControlID="txtActiveDate" PopupButtonID="Image1" Format="MM/dd/yyyy" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtActiveDate" ErrorMessage="Active Date is required." Text="*" Display="Dynamic" />
                    <asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="txtActiveDate" Type="Date" MinimumValue="01/01/2000" MaximumValue="12/31/2099" ErrorMessage="Active Date must be a date (mm/dd/yyyy)." Text="*" Display="Dynamic" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator6" runat="server" ControlToValidate="txtActiveDate" Text="(mm/dd/yyyy)" Display="Dynamic" />
                    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtActiveDate" Operator="GreaterThanEqual" Type="Date" ErrorMessage="Active Date may not be in the past." Text="*" Display="Dynamic" />
                </td></tr>
                <tr><td>Dealer ID</td><td><asp:Label ID="txtDealerID" runat="server" /></td></tr>
                <tr><td>Account #</td><td><asp:TextBox ID="txtAccountNo" runat="server" MaxLength="20" />
                    <asp:RequiredFieldValidator ID="txtAccountNoRequiredfieldvalidator" runat="server" ControlToValidate="txtAccountNo" ErrorMessage="Account # is required." Text="*" Display="Dynamic" />
                    <asp:RegularExpressionValidator ID="valAccountNo" runat="server" ControlToValidate="txtAccountNo" ValidationExpression="[A-Za-z0-9\-]{1,20}" ErrorMessage="Account # may hold letters, digits and dashes only." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>800 # in Unit</td><td><asp:TextBox ID="txt800inUnit" runat="server" MaxLength="20" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator7" runat="server" ControlToValidate="txt800inUnit" ErrorMessage="800 # in Unit is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Account Name</td><td><asp:TextBox ID="txtAccountName" runat="server" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator2" runat="server" ControlToValidate="txtAccountName" ErrorMessage="Account Name is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Address</td><td><asp:TextBox ID="txtAddress1" runat="server" MaxLength="100" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator9" runat="server" ControlToValidate="txtAddress1" ErrorMessage="Address is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Address 2</td><td><asp:TextBox ID="txtAddress2" runat="server" MaxLength="100" /></td></tr>
                <tr><td>City</td><td><asp:TextBox ID="txtCity" runat="server" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator8" runat="server" ControlToValidate="txtCity" ErrorMessage="City is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>State</td><td><asp:DropDownList ID="cboState" runat="server" />
                    <asp:RequiredFieldValidator ID="addUserGroupDropDownValidator" runat="server" ControlToValidate="cboState" ErrorMessage="State is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Zip</td><td><asp:TextBox ID="txtZip" runat="server" MaxLength="10" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator10" runat="server" ControlToValidate="txtZip" ErrorMessage="Zip is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Premise Phone</td><td><asp:TextBox ID="txtPremisePhone" runat="server" MaxLength="20" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator11" runat="server" ControlToValidate="txtPremisePhone" ErrorMessage="Premise Phone is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Location Type</td><td><asp:TextBox ID="txtLocType" runat="server" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator12" runat="server" ControlToValidate="txtLocType" ErrorMessage="Location Type is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Panel Type</td><td><asp:TextBox ID="txtPanelType" runat="server" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator13" runat="server" ControlToValidate="txtPanelType" ErrorMessage="Panel Type is required." Text="*" Display="Dynamic" /></td></tr>
                <tr><td>Panel Format</td><td><asp:TextBox ID="txtPanelFormat" runat="server" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator14" runat="server" ControlToValidate="txtPanelFormat" ErrorMessage="Panel Format is required." Text="*" Display="Dynamic" /></td></tr>
            </table>
            <h3>Responders</h3>
            <asp:Table ID="ResponderTable" runat="server"><asp:TableHeaderRow><asp:TableHeaderCell>#</asp:TableHeaderCell><asp:TableHeaderCell>Name</asp:TableHeaderCell><asp:TableHeaderCell>Keys</asp:TableHeaderCell><asp:TableHeaderCell>Home #</asp:TableHeaderCell><asp:TableHeaderCell>Mobile #</asp:TableHeaderCell><asp:TableHeaderCell>Business #</asp:TableHeaderCell></asp:TableHeaderRow></asp:Table>
            <asp:Button ID="AddResponderButton" runat="server" Text="Add Row" OnClick="AddResponderButton_Click" CausesValidation="false" />
            <asp:Button ID="DeleteResponderButton" runat="server" Text="Delete Last Row" OnClick="DeleteResponderButton_Click" CausesValidation="false" />
            <h3>Zones</h3>
            <asp:Table ID="ZoneTable" runat="server"><asp:TableHeaderRow><asp:TableHeaderCell>#</asp:TableHeaderCell><asp:TableHeaderCell>Zone</asp:TableHeaderCell><asp:TableHeaderCell>Dispatch</asp:TableHeaderCell><asp:TableHeaderCell>Description</asp:TableHeaderCell></asp:TableHeaderRow></asp:Table>
            <asp:Button ID="AddZoneButton" runat="server" Text="Add Row" OnClick="AddZoneButton_Click" CausesValidation="false" />
            <asp:Button ID="DeleteZoneButton" runat="server" Text="Delete Last Row" OnClick="DeleteZoneButton_Click" CausesValidation="false" />
            <table>
                <tr><td>Additional Information</td><td><asp:TextBox ID="txtAddnlInfo" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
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
    <asp:SqlDataSource ID="DataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" SelectCommand=" exec GetStandardEnvironmentalNotificationList @DealerID = @DealerID ">
        <SelectParameters><asp:Parameter Name="DealerID" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="ZoneDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" />
</asp:Content>
