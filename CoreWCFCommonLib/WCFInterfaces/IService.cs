using System.ServiceModel;

namespace PrivoNo.CoreWCFCommonLib.WCFInterfaces
{
    /// <summary>
    /// Contract the add-in hosts and CoreWCFBrowser calls; replies come back through IClient.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IClient), SessionMode = SessionMode.Required)]
    public interface IService
    {
        [OperationContract]
        void Connect();

        [OperationContract]
        void SendMessage(string message);
    }
}
