/*
 * WCF contract for Consumer records: search by account, phone and name, fetch one by Guid, and add
 * a consumer with a notice to, remove one from, or list the DNP set.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace DaltaVia.contentPages.Member
{
    [ServiceContract]
    public interface IMemberService
    {
        [OperationContract]
        List<Consumer> SearchMembers(string account, string phone, string name);

        [OperationContract]
        bool DeleteDnp(Guid consumerID);

        [OperationContract]
        Consumer GetConsumerDetails(Guid consumerID);

        [OperationContract]
        bool AddDNP(Guid consumerID, string notice);

        [OperationContract]
        List<Consumer> GetDNPList();
    }
}
