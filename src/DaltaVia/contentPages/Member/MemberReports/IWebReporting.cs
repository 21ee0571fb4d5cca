/*
 * WCF contract giving a CallbackReport for a start and end time, and call metrics as an untyped
 * object.
 */
using System;
using System.ServiceModel;

namespace DaltaVia.contentPages.Member.MemberReports
{
    [ServiceContract]
    public interface IWebReporting
    {
        [OperationContract]
        CallbackReport GetCallbackReport(DateTime startTime, DateTime endTime);

        [OperationContract]
        object CallMetrics();
    }
}
