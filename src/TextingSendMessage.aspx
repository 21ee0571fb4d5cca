<%@ Page Title="Texting" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="TextingSendMessage.aspx.cs" Inherits="contentPages_Member_TextingSendMessage" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Panel ID="textingPanel" runat="server">
        <h2>Texting</h2>
        <asp:HiddenField ID="Includes" runat="server" Value="" />
        <asp:HiddenField ID="SelectedKeyWord" runat="server" />
        <p>
            <asp:HyperLink ID="SendMessageInstructions" runat="server" NavigateUrl="#sendMessage" Visible="false">Send a message to every subscriber of a keyword</asp:HyperLink>
            <asp:HyperLink ID="FileSendPhoneOnlyInstructions" runat="server" NavigateUrl="#sendFile">Send a message to the phones of a file</asp:HyperLink>
            <asp:HyperLink ID="FileSendAllInstructions" runat="server" NavigateUrl="#sendFile" Visible="false">Send a message to the subscribers in a file, or to all</asp:HyperLink>
            <asp:HyperLink ID="TextStatusInstructions" runat="server" NavigateUrl="#status" Visible="false">Campaign status</asp:HyperLink>
        </p>
        <asp:ListView ID="KeyWordListview" runat="server" DataSourceID="KeyWordDataSource" Visible="false">
            <LayoutTemplate><table border="1"><tr><th></th><th>Keyword</th><th>Description</th><th>Reports</th></tr><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
            <ItemTemplate>
                <tr>
                    <td><input type="radio" name="keyWordChoice" value="<%# HttpUtility.HtmlAttributeEncode(Convert.ToString(Eval("Keyword"))) %>" onclick="textChoose(this.value)" /></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("Keyword")) %></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("Description")) %></td>
                    <td><a href="<%# ResolveUrl("~/DaltaVia/contentPages/Member/MemberReports/Reports/TextingNotificationOptInReport.aspx?keyWord=" + HttpUtility.UrlEncode(Convert.ToString(Eval("Keyword")))) %>">Opt-ins</a>
                        <a href="<%# ResolveUrl("~/DaltaVia/contentPages/Member/MemberReports/Reports/TextingErrorReport.aspx?keyWord=" + HttpUtility.UrlEncode(Convert.ToString(Eval("Keyword")))) %>">Errors</a></td>
                </tr>
            </ItemTemplate>
        </asp:ListView>
        <h3 id="sendMessage">Message</h3>
        <p><textarea id="textMessage" rows="3" cols="60" maxlength="160"></textarea></p>
        <p>Send at <input type="datetime-local" id="textSendTime" /> (now when blank)</p>
        <p><button type="button" onclick="textSend()">Send to all subscribers</button></p>
        <h3 id="sendFile">Phone list file</h3>
        <p>CSV lines: phone,account,name. <input type="file" id="textFile" accept=".csv,.txt" />
            <select id="textFileType"><option value="Phone">Phones of the file</option><option value="List">Subscribers in the file</option><option value="All">All subscribers</option></select>
            <button type="button" onclick="textSendFile()">Send to the file</button></p>
        <p id="textResult"></p>
        <h3 id="status">Campaign status</h3>
        <asp:Button ID="RefreshStatus" runat="server" Text="Refresh" OnClick="RefreshStatusClick" />
        <asp:Repeater ID="TextStatusRepeater" runat="server" DataSourceID="TextingStatusDataSource">
            <HeaderTemplate><table border="1"><tr><th>Send Date</th><th>Type</th><th>Keyword</th><th>Message</th><th>Status</th></tr></HeaderTemplate>
            <ItemTemplate><tr><td><%# Eval("SendDate") %></td><td><%# HttpUtility.HtmlEncode(Eval("Type")) %></td><td><%# HttpUtility.HtmlEncode(Eval("KeyWord")) %></td><td><%# HttpUtility.HtmlEncode(Eval("Message")) %></td><td><%# Eval("Status") %></td></tr></ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
        <asp:UpdatePanel ID="OutageNotificationsTogglePanel" runat="server" Visible="false">
            <ContentTemplate>
                <h3>Outage status notifications</h3>
                <p>Suspend sending: <asp:Button ID="OutageNotificationsToggleButton" runat="server" Text="OFF" CssClass="btn-success" OnClick="OutageNotificationToggleButtonClick" /></p>
            </ContentTemplate>
        </asp:UpdatePanel>
    </asp:Panel>
    <%-- The empty SelectParameters let Mono restore, on postback, the parameters the code adds. --%>
    <asp:SqlDataSource ID="KeyWordDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LANSARALinkSQL %>">
        <SelectParameters></SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="TextingStatusDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LANSARALinkSQL %>"
        SelectCommand="SELECT TOP 20 SendDate, Type, KeyWord, Message, CASE WHEN SendDate > GETDATE() THEN 'Scheduled' ELSE 'Sent' END AS Status FROM TextingCampaign WHERE UtilityID = @UtilityID ORDER BY SendDate DESC">
        <SelectParameters></SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="PageScriptsContent" runat="server">
    <script type="text/javascript">
        var textService = '<%= ResolveUrl("~/DaltaVia/TextNotification.svc/") %>';
        function textEl(id) { return document.getElementById(id); }
        function textChoose(keyWord) { textEl('<%= SelectedKeyWord.ClientID %>').value = keyWord; }
        function textTime() { var t = textEl('textSendTime').value; return (t ? new Date(t) : new Date()).toISOString(); }
        function textCall(operation, args) {
            var x = new XMLHttpRequest();
            x.open('POST', textService + operation);
            x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            x.onload = function () { var a = JSON.parse(x.responseText); textEl('textResult').textContent = x.status == 200 ? a.d : a.Message; };
            x.send(JSON.stringify(args));
        }
        function textSend() {
            textCall('SendMessage', { message: textEl('textMessage').value, keyWord: textEl('<%= SelectedKeyWord.ClientID %>').value, sendTime: textTime() });
        }
        function textSendFile() {
            var file = textEl('textFile').files[0], data = new FormData(), x = new XMLHttpRequest();
            if (!file) { textEl('textResult').textContent = 'Choose a file.'; return; }
            data.append('file', file);
            x.open('POST', '<%= ResolveUrl("~/PNSManagement_FileUpload.aspx") %>');
            x.onload = function () {
                if (x.status != 200) { textEl('textResult').textContent = x.responseText; return; }
                textCall('SendFileMessage', { message: textEl('textMessage').value, type: textEl('textFileType').value, keyWord: textEl('<%= SelectedKeyWord.ClientID %>').value, sendTime: textTime() });
            };
            x.send(data);
        }
        // Utilities without texting keywords only send files by phone.
        if (textEl('<%= Includes.ClientID %>').value.indexOf('NOT') < 0) { textEl('textFileType').length = 1; }
    </script>
</asp:Content>
