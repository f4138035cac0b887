using System.ServiceModel;

namespace PrivoNo.CoreWCFCommonLib.WCFInterfaces
{
    /// <summary>
    /// Callback contract: the add-in pushes messages to CoreWCFBrowser through it.
    /// </summary>
    public interface IClient
    {
        [OperationContract(IsOneWay = true)]
        void SendCallbackMessage(string message);
    }
}
