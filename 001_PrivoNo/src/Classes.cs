/*
 * Client is a process-wide singleton that holds a duplex WCF channel to a local HTTP service whose
 * path carries the given GUID. Outgoing JSON strings go out through SendMessage. The service
 * pushes JSON back through the nested callback class, which either navigates the main window,
 * optionally with a script to run, or shuts the application down. DownloadHandler is a CefSharp
 * download handler that logs item details and raises an event per call. It lets every download
 * proceed through a save dialog.
 */
using System;
using CefSharp;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrivoNo.CoreWCFCommonLib.WCFInterfaces;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Serilog;

namespace PrivoNo
{
    public class Client
    {
        private static Client _Instance;

        IService _Service;

        /// <summary>
        /// Instance throws until Initialize has run; there is no lazy creation here.
        /// </summary>
        public static Client Instance
        {
            get
            {
                if (_Instance == null)
                {
                    throw new Exception("Client is not initialized.");
                }
                return _Instance;
            }
        }

        /// <summary>
        /// A second call throws. If the constructor throws, _Instance stays null, so Initialize may
        /// be called again.
        /// </summary>
        public static void Initialize(string GUID)
        {
            if (_Instance != null)
            {
                Log.Debug("Client already been initialized.");
                throw new Exception("Client already been initialized.");
            }
            _Instance = new Client(GUID);
        }

        private Client(string GUID)
        {
            // The InstanceContext wraps the object that receives messages the server pushes over
            // the duplex channel.
            InstanceContext context = new InstanceContext(new ClientImplementation());
            // Buffer and message limits are raised to int.MaxValue and the receive timeout to
            // TimeSpan.MaxValue, so large messages and long idle periods stay within the binding's
            // limits.
            NetHttpBinding binding = new NetHttpBinding(BasicHttpSecurityMode.None);
            binding.MaxBufferSize = int.MaxValue;
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            EndpointAddress address = new EndpointAddress("http://localhost:5000/"+GUID+"/");

            DuplexChannelFactory<IService> factory = new DuplexChannelFactory<IService>(context, binding, address);
            try
            {
                _Service = factory.CreateChannel();
                // Any failure creating or connecting the channel is logged and rethrown, leaving
                // the singleton unset.
                _Service.Connect();
            }
            catch (Exception ex)
            {
                Log.Debug("Couldn't create connection. " + ex.Message + " , "+ex.StackTrace);
                throw;
            }
        }

        public void SendMessage(string JSON)
        {
            _Service.SendMessage(JSON);
        }

        private class ClientImplementation : IClient
        {
            /// <summary>
            /// JObject.Parse throws on input that is not a JSON object. Events other than the two
            /// handled ones are ignored.
            /// </summary>
            public void SendCallbackMessage(string message)
            {
                dynamic json = JObject.Parse(message);
                switch ((string)json["event"])
                {
                    case "EVT_NAVIGATE_BROWSER":
                        string script = null;
                        // For example, data {"URL":"u","jsEvent":{"event":"x","data":{"a":1}}}
                        // builds window.cloudEvents.fire("x", {"a":1});. JsonConvert.ToString
                        // quotes and escapes the event name.
                        if ((json["data"] as JObject).ContainsKey("jsEvent"))
                        {
                            JToken eventData = json["data"]["jsEvent"]["data"];
                            script = string.Format("window.cloudEvents.fire({0}, {1});",
                                JsonConvert.ToString((string)json["data"]["jsEvent"]["event"] ?? string.Empty),
                                eventData == null ? string.Empty : eventData.ToString(Newtonsoft.Json.Formatting.None));
                        }
                        // script stays null when data has no jsEvent key.
                        MainWindowInstance.Instance.Navigate((string)(json["data"]["URL"]), script);
                        break;
                    case "EVT_SHUTDOWN":
                        Application.Current.Shutdown();
                        break;
                }
            }
        }
    }

    public class DownloadHandler : IDownloadHandler
    {
        public event EventHandler<DownloadItem> OnBeforeDownloadFired;
        public event EventHandler<DownloadItem> OnDownloadUpdatedFired;

        /// <summary>
        /// Logs details only for valid items, then raises OnBeforeDownloadFired. It then continues
        /// with the suggested file name and a save dialog, and returns true.
        /// </summary>
        public bool OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            if (downloadItem.IsValid)
            {
                Log.Debug("== File information ========================");
                Log.Debug(" File URL: {0}", downloadItem.Url);
                Log.Debug(" Suggested FileName: {0}", downloadItem.SuggestedFileName);
                Log.Debug(" MimeType: {0}", downloadItem.MimeType);
                Log.Debug(" Content Disposition: {0}", downloadItem.ContentDisposition);
                Log.Debug(" Total Size: {0}", downloadItem.TotalBytes);
                Log.Debug("============================================");
            }
            else
            {
                Log.Debug("File is invalid.");
            }
            OnBeforeDownloadFired?.Invoke(this, downloadItem);

            // Continue is called only on a callback that is not yet disposed, and the using block
            // disposes it afterwards.
            if (!callback.IsDisposed)
            {
                using (callback)
                {
                    callback.Continue(downloadItem.SuggestedFileName, showDialog: true);
                }
            }
            return true;
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            // The event is raised on every update, including invalid items, before the validity
            // check returns early.
            this.OnDownloadUpdatedFired?.Invoke(this, downloadItem);
            if (!downloadItem.IsValid)
            {
                return;
            }

            // Progress is logged only while the download is in progress and past zero percent.
            if (downloadItem.IsInProgress && downloadItem.PercentComplete != 0)
            {
                Log.Debug("Current Download Speed: {0} bytes ({1}%)", downloadItem.CurrentSpeed, downloadItem.PercentComplete);
            }

            if (downloadItem.IsComplete)
            {
                Log.Debug("The download has been finished !");
            }
        }

        public bool CanDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, string url, string requestMethod)
        {
            // Every URL and request method is allowed to download.
            return true;
        }
    }
}
