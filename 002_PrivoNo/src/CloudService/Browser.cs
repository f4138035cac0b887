/*
 * Launches a separate browser executable and tells it, through the WCF service's callback channel,
 * which URL to show. A single lazily created instance holds the child process, the URL and an
 * optional JavaScript event. Open shuts down any earlier process and stores the URL and event. It
 * then starts the executable from the assembly's directory, passing the service GUID and this
 * process id. NavigateBrowser later sends the stored values as one EVT_NAVIGATE_BROWSER message
 * and clears them, so each Open feeds at most one navigation. Close, Dispose and the finalizer all
 * end in CloseProcess.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using PrivoNo.Utils;
using Process = System.Diagnostics.Process;

namespace PrivoNo.CloudService
{
    internal class Browser : IDisposable
    {
        /// <summary>
        /// Created on the first read of Instance and reused after that; the constructor is private,
        /// so there is no other way to get an instance.
        /// </summary>
        private static Browser _Instance;
        public static Browser Instance 
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new Browser();
                }
                return _Instance;
            }
        }

        private Process _Process;

        /// <summary>
        /// Holds the URL between Open and NavigateBrowser; null means no navigation is pending.
        /// </summary>
        private string _CurrentURLToOpen;

        private JavaScriptEvent _CurrentJavaScriptEvent;

        private Browser() { }

        /// <summary>
        /// Wraps a payload as {"event": eventName, "data": data}, with null data replaced by an
        /// empty object. For example, ("EVT_SHUTDOWN", null) gives
        /// {"event":"EVT_SHUTDOWN","data":{}}.
        /// </summary>
        private JObject CreateEventData(string eventName, JObject data = null)
        {
            if(data == null)
            {
                data = new JObject();
            }
            return new JObject() { { "event", eventName }, { "data", data } };
        }

        public void Open(URL URL, JavaScriptEvent javaScriptEvent = null)
        {
            Open(URL.ToString(), javaScriptEvent);
        }

        public void Open(string URL, JavaScriptEvent javaScriptEvent = null)
        {
            // Runs before the new URL is stored, because CloseProcess clears _CurrentURLToOpen;
            // storing the URL first would lose it.
            CloseProcess();
            _CurrentURLToOpen = URL;
            _CurrentJavaScriptEvent = javaScriptEvent;
            // The argument string is the escaped service GUID, a space, and the id of the current
            // process.
            string arguments = Utils.Process.EscapeArgument(Service.Instance.GUID) + " " + Process.GetCurrentProcess().Id.ToString(); 
            // The executable path is built from the directory of the executing assembly, not from
            // the working directory.
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "CoreWCFBrowser.exe"), arguments);
            _Process = Process.Start(start);
            _Process.Exited += _Process_Exited;
        }

        public void NavigateBrowser()
        {
            // Throws when Open was never called or when an earlier NavigateBrowser already used up
            // the pending URL.
            if (_CurrentURLToOpen == null)
            {
                throw new Exception("URL is wrong.");
            }
            var data = new JObject() { { "URL", _CurrentURLToOpen } };
            if (_CurrentJavaScriptEvent != null)
            {
                // The optional event is nested in the same envelope shape: {"URL": url, "jsEvent":
                // {"event": name, "data": parameters}}.
                data["jsEvent"] = CreateEventData(_CurrentJavaScriptEvent.EventName, _CurrentJavaScriptEvent.Parameters);
            }
            var dataToBrowser = CreateEventData("EVT_NAVIGATE_BROWSER", data);
            // The pending state is cleared before sending, so a second NavigateBrowser without a
            // new Open throws instead of navigating twice.
            _CurrentURLToOpen = null;
            _CurrentJavaScriptEvent = null;
            Service.Instance.SendMessage(dataToBrowser.ToString());
        }

        private void _Process_Exited(object sender, EventArgs e)
        {
            _Process = null;
        }

        public void Close()
        {
            CloseProcess();
        }

        private void CloseProcess()
        {
            // Shutdown is only requested while the process is still running; the process handle is
            // released and the reference and pending URL are cleared either way.
            if (_Process != null && !_Process.HasExited)
            {
                // The shutdown request goes through Service's callback channel, not to the process
                // handle directly.
                Service.Instance.SendMessage(CreateEventData("EVT_SHUTDOWN", null).ToString());
            }
            _Process?.Dispose();
            _Process = null;
            _CurrentURLToOpen = null;
        }

        public void Dispose()
        {
            CloseProcess();
        }

        ~Browser()
        {
            CloseProcess();
        }

    }
}
