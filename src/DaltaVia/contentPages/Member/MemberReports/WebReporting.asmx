<%@ ServiceHost Language="C#" Debug="true" Service="DaltaVia.contentPages.Member.MemberReports.WebReporting" CodeBehind="WebReporting.asmx.cs" %>
