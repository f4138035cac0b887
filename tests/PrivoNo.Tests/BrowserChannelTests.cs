/*
 * Drives the add-in's WCF service from the browser's end and checks how page messages are handled.
 * Each test connects a BrowserSide client (one test uses the CoreWCFBrowser Client instead) to the
 * endpoint named by Service.Instance.GUID and sends JSON event messages, which wait until the
 * host's Idling event runs their handlers. Messages the service pushes back arrive through
 * SendCallbackMessage and are read with Next. OpenBrowser expects Browser.Open to fail at
 * launching the browser program after it has stored the URL and JavaScript event. Several tests
 * set static state that later tests share, such as the service callback and the current
 * calculation objects.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.ServiceModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Newtonsoft.Json.Linq;
using PrivoNo.CloudService;
using PrivoNo.CloudService.EventsHandlers;
using PrivoNo.CoreWCFCommonLib.WCFInterfaces;
using PrivoNo.DB;
using PrivoNo.EngineeringSystems;
using PrivoNo.Parameters;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.Tests
{
    /// <summary>
    /// Jobs 18 to 25: the browser's side of the channel, through the real WCF client built as
    /// CoreWCFBrowser's Client builds it, against the add-in's Service.Instance.
    /// </summary>
    public class BrowserChannelTests
    {
        /// <summary>
        /// Close and ready events in the page's message shape: an event name plus a data object,
        /// here empty.
        /// </summary>
        const string CloseBrowser = "{\"event\":\"EVT_CLOSE_BROWSER\",\"data\":{}}";
        const string BrowserIsReady = "{\"event\":\"EVT_BROWSER_IS_READY\",\"data\":{}}";

        [Fact]
        public void BrowserMessagesAreQueuedAndTheirHandlersRunOnTheNextIdling()
        {
            // Read only for the effect of the getter; the value is discarded.
            _ = Host.UIApp;
            using var browser = new BrowserSide();
            OpenBrowser("http://localhost/portal?type=fan");
            browser.Channel.SendMessage(CloseBrowser);
            Host.UIApp.RaiseIdling();
            Assert.Equal("URL is wrong.", Assert.Throws<Exception>(() => Browser.Instance.NavigateBrowser()).Message);

            // The folder is removed first, so if it exists later, it was written by this import.
            string tmp = Path.Combine(RuntimeSettings.GetExecutingDirectory(), @"Files\Tmp");
            // Three known bytes, Base64-encoded as the page sends the model file; the .rfa check
            // below expects them back decoded.
            string model = Convert.ToBase64String(new byte[] { 1, 2, 3 });
            if (Directory.Exists(tmp))
                Directory.Delete(tmp, true);
            browser.Channel.SendMessage(new JObject { { "event", "EVT_EQUIPMENT_IMPORT" }, { "data", new JObject { { "xml", "<Equipment" }, { "modelFile", model } } } }.ToString());
            // Nothing is written yet because SendMessage only queued the import, and its handler
            // waits for the next Idling.
            Assert.False(Directory.Exists(tmp));
            // The importer writes the page's files, then fails on reading this cut-off description; its
            // error path (ErrorHandler) names the WinForms ProgressBar, which can't load on Linux.
            Assert.Throws<TypeLoadException>(() => Host.UIApp.RaiseIdling());
            // The xml text is written as sent, even though it is cut off.
            Assert.Equal("<Equipment", File.ReadAllText(Path.Combine(tmp, "talrato.xml")));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(tmp, "talrato.rfa")));
        }

        /// <summary>
        /// The ready handler's navigation makes the page post a close at once. That close must wait
        /// in the queue for a later Idling instead of running inside the current one.
        /// </summary>
        [Fact]
        public void MessageArrivingWhileAHandlerRunsIsHandledOnTheNextIdling()
        {
            _ = Host.UIApp;
            // Kept so the finally block can hand later tests back the client the service was
            // connected to.
            IClient connected = Service.ServiceImplementation.Callback;
            Service.ServiceImplementation.Callback = new PageClosingOnNavigation();
            try
            {
                OpenBrowser("http://localhost/portal?type=pump");
                // Given to the handler directly. On the Idling below, navigating calls
                // PageClosingOnNavigation, which posts the close.
                CloudService.EventHandler.Instance.Handle(BrowserIsReady);
                Host.UIApp.RaiseIdling();
                OpenBrowser("http://localhost/portal?type=fan");
                // Trace: the first Idling navigates to the pump URL, and the fan URL is stored
                // after it. This Idling then runs the waiting close, after which NavigateBrowser
                // throws. Had the close run inside the first Idling, nothing afterwards would have
                // handled a close for the fan URL.
                Host.UIApp.RaiseIdling();
                Assert.Equal("URL is wrong.", Assert.Throws<Exception>(() => Browser.Instance.NavigateBrowser()).Message);
            }
            finally
            {
                Service.ServiceImplementation.Callback = connected;
            }
        }

        /// <summary>A page that posts its close message as the navigation reaches it, before the ready handler returns.</summary>
        sealed class PageClosingOnNavigation : IClient
        {
            /// <summary>
            /// Ignores the message it is given and posts a close on every callback, like a page
            /// closing while it is being navigated.
            /// </summary>
            public void SendCallbackMessage(string message) => CloudService.EventHandler.Instance.Handle(CloseBrowser);
        }

        /// <summary>
        /// The unknown name fails during the service call itself, so no Idling is needed; the
        /// client receives the service's exception as a FaultException.
        /// </summary>
        [Fact]
        public void UnknownEventNameFailsFromEnumParseOrTheHandlerLookup()
        {
            using var browser = new BrowserSide();
            Assert.Throws<FaultException>(() => browser.Channel.SendMessage("{\"event\":\"EVT_UNKNOWN\",\"data\":{}}"));
            // Enum.Parse accepts numeric strings, so "9" gets past parsing and the failure comes
            // from looking up a handler for that value.
            Assert.Throws<KeyNotFoundException>(() => CloudService.EventHandler.Instance.Handle("{\"event\":\"9\",\"data\":{}}"));
        }

        [Fact]
        public void BrowserIsReadyNavigatesOnceToTheOpenedUrlWithItsJavaScriptEvent()
        {
            _ = Host.UIApp;
            using var browser = new BrowserSide();
            // The JavaScript event is stored with the URL and comes back nested in the navigate
            // message's data as jsEvent.
            OpenBrowser("http://localhost/esc/calculator/calc?id=7", new JavaScriptEvent("EVT_SELECT", new JObject { { "id", 42 } }));
            browser.Channel.SendMessage(BrowserIsReady);
            Host.UIApp.RaiseIdling();

            // The navigate message is pushed to the browser's callback, and Next waits up to 15
            // seconds for it.
            JObject message = browser.Next();
            Assert.Equal("EVT_NAVIGATE_BROWSER", (string)message["event"]);
            Assert.Equal("http://localhost/esc/calculator/calc?id=7", (string)message["data"]["URL"]);
            Assert.Equal("EVT_SELECT", (string)message["data"]["jsEvent"]["event"]);
            Assert.Equal(42, (int)message["data"]["jsEvent"]["data"]["id"]);
            // A second navigation fails, so the stored URL served only the one navigation.
            Assert.Equal("URL is wrong.", Assert.Throws<Exception>(() => Browser.Instance.NavigateBrowser()).Message);
        }

        [Fact]
        public void CalculationResultWithNoSystemBeingCalculatedThrowsAndLeavesThePageOpen()
        {
            _ = Host.UIApp;
            // The field is static, so it is set here explicitly; with null, the result handler has
            // no system to write to.
            EngineeringCalculationResultEvent.CurrentCalculatingEngineeringSystem = null;
            using var browser = new BrowserSide();
            OpenBrowser("http://localhost/esc/calculator/calc?id=8");
            browser.Channel.SendMessage("{\"event\":\"EVT_ENGINEERING_SYSTEM_CALCULATION_RESULT\",\"data\":{\"id\":\"8\",\"calculationResult\":{}}}");
            // The handler's exception comes out through RaiseIdling, the call that raised the
            // event.
            Assert.Throws<ArgumentNullException>(() => Host.UIApp.RaiseIdling());

            // After a failed handler, the next Idling still runs queued messages, and the calc URL
            // is still stored, so the page was not closed.
            browser.Channel.SendMessage(BrowserIsReady);
            Host.UIApp.RaiseIdling();
            Assert.Equal("http://localhost/esc/calculator/calc?id=8", (string)browser.Next()["data"]["URL"]);
        }

        [Fact]
        public void FireVentilationResultReachesTheSystemsSaveStep()
        {
            Document doc = Host.NewProject();
            MechanicalSystem supply;
            using (var t = new Transaction(doc, "system"))
            {
                t.Start();
                // InvalidElementId is passed as the type id; only the system element itself is
                // used below.
                supply = MechanicalSystem.Create(doc, ElementId.InvalidElementId, "Supply 1");
                t.Commit();
            }
            var codes = new List<BuiltInCategory> { BuiltInCategory.OST_DuctSystem };
            // Both shared parameters are bound to duct systems so the supply system has them for
            // the handler to fill.
            ParameterUtils.BindSharedParameterToCategory(Host.UIApp, codes, CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID]);
            ParameterUtils.BindSharedParameterToCategory(Host.UIApp, codes, CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_DAMPER_WORK_CONFIGURATION]);
            // The handler takes its target system from this static object; the test expects it to
            // be reset to null afterwards.
            FireVentilationSystemParametersCalculationResultEvent.FireVentilationParametersCalculation_Systems = new FireVentilationSystemParametersCalculation { SelectedSupplySystemId = supply.Id };

            using var browser = new BrowserSide();
            // resultSupply is JSON text inside the message, not a nested object; each entry names
            // a parameter by its code and gives the value to store.
            string resultSupply = "{\"damper\":{\"code\":\"HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_DAMPER_WORK_CONFIGURATION\",\"value\":\"open\"}}";
            browser.Channel.SendMessage(new JObject { { "event", "EVT_FIRE_VENTILATION_SYSTEM_PARAMETERS_CALCULATION_RESULT" },
                { "data", new JObject { { "calcId", "aisr-3" }, { "resultSupply", resultSupply }, { "resultExhaust", "" } } } }.ToString());
            Host.UIApp.RaiseIdling();

            var element = new CloudElement(supply);
            Assert.Equal("aisr-3", element.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID).Value.AsText);
            Assert.Equal("open", element.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_DAMPER_WORK_CONFIGURATION).Value.AsText);
            Assert.Null(FireVentilationSystemParametersCalculationResultEvent.FireVentilationParametersCalculation_Systems);
        }

        [Fact]
        public void CoreWCFBrowserClientReachesTheAddInsEventHandler()
        {
            _ = Host.UIApp;
            // Client.Initialize gets the service's GUID, which names the endpoint path; it runs on
            // a pool thread while the test blocks until it ends.
            Task.Run(() => Client.Initialize(Service.Instance.GUID)).Wait();
            OpenBrowser("http://localhost/portal?type=valve");
            // Sent through the program's own client singleton rather than through BrowserSide.
            Client.Instance.SendMessage(CloseBrowser);
            Host.UIApp.RaiseIdling();
            Assert.Equal("URL is wrong.", Assert.Throws<Exception>(() => Browser.Instance.NavigateBrowser()).Message);
        }

        /// <summary>Browser.Open stores the URL and event, then fails here at starting CoreWCFBrowser.exe (a Windows program).</summary>
        static void OpenBrowser(string url, JavaScriptEvent jsEvent = null)
        {
            // ThrowsAny also accepts subclasses of Win32Exception, whichever one the process start
            // raises on this system.
            Assert.ThrowsAny<Win32Exception>(() => Browser.Instance.Open(url, jsEvent));
        }

        /// <summary>The browser's end of the channel, connected as CoreWCFBrowser's Client connects.</summary>
        sealed class BrowserSide : IClient, IDisposable
        {
            /// <summary>
            /// Filled from callback threads and drained by Next; BlockingCollection lets Next wait
            /// for a message to arrive.
            /// </summary>
            readonly BlockingCollection<string> _Received = new();
            readonly DuplexChannelFactory<IService> _Factory;
            public readonly IService Channel;

            public BrowserSide()
            {
                // Callbacks from the service arrive at this object's SendCallbackMessage.
                InstanceContext context = new InstanceContext(this);
                NetHttpBinding binding = new NetHttpBinding(BasicHttpSecurityMode.None);
                // Both size limits are raised from WCF's 64 KB default so large messages are not
                // rejected.
                binding.MaxBufferSize = int.MaxValue;
                binding.MaxReceivedMessageSize = int.MaxValue;
                // An unlimited receive timeout keeps an idle channel from being closed between
                // messages.
                binding.ReceiveTimeout = TimeSpan.MaxValue;
                // The path carries the service's GUID, and the scheme and port must match where
                // the service listens.
                EndpointAddress address = new EndpointAddress("http://localhost:5000/" + Service.Instance.GUID + "/");
                _Factory = new DuplexChannelFactory<IService>(context, binding, address);
                Channel = _Factory.CreateChannel();
                ((IContextChannel)Channel).OperationTimeout = TimeSpan.FromSeconds(15);
                Task.Run(() => Channel.Connect()).Wait();
            }

            public void SendCallbackMessage(string message) => _Received.Add(message);

            /// <summary>
            /// Returns the oldest unread callback as JSON, waiting up to 15 seconds; if none
            /// arrives in that time, it throws TimeoutException.
            /// </summary>
            public JObject Next() => _Received.TryTake(out string message, TimeSpan.FromSeconds(15)) ? JObject.Parse(message) : throw new TimeoutException();

            public void Dispose()
            {
                ((IClientChannel)Channel).Abort();
                // Abort ends the channel and factory at once, without a graceful close, so
                // disposal never waits on the service.
                _Factory.Abort();
            }
        }
    }
}
