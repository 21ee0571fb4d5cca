/*
 * WCF contract whose signup and send operations take every value as a string, send times and
 * keywords included, and answer with a string; DoWork takes and returns nothing.
 */
using System.ServiceModel;

namespace DaltaVia
{
    [ServiceContract]
    public interface ITextNotification
    {
        [OperationContract]
        void DoWork();

        [OperationContract]
        string Signup(string cellphone, string[] keyWord, string utilityid);

        [OperationContract]
        string SendMessage(string message, string keyWord, string sendTime);

        [OperationContract]
        string SendFileMessage(string message, string type, string keyWord, string sendTime);
    }
}
