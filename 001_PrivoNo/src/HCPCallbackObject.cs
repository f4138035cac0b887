/*
 * A lazily created singleton whose handler converts each JavaScript message from the browser to a
 * string and forwards it to the service through Client.Instance, which throws unless Client was
 * initialized first.
 */
using CefSharp;
using PrivoNo.CoreWCFCommonLib.WCFInterfaces;

namespace PrivoNo
{
    internal class HCPCallbackObject
    {
        #region Singleton
        private static HCPCallbackObject _Instance;
        public static HCPCallbackObject Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new HCPCallbackObject();
                }
                return _Instance;
            }
        }

        private HCPCallbackObject() {}
        #endregion
        public void OnBrowserJavascriptMessageReceived(object sender, JavascriptMessageReceivedEventArgs e)
        {
            Client.Instance.SendMessage(e.Message.ToString());
        }
    }
}
