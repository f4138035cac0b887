using System.Windows;

namespace PrivoNo
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Browser.DownloadHandler = new DownloadHandler();
            Browser.JavascriptMessageReceived += HCPCallbackObject.Instance.OnBrowserJavascriptMessageReceived;
            // The real control raises this as a dependency-property change, the stand-in as a plain event: a lambda fits both.
            Browser.IsBrowserInitializedChanged += (sender, e) =>
            {
                if (Browser.IsBrowserInitialized)
                {
                    Client.Instance.SendMessage("{\"event\":\"EVT_BROWSER_IS_READY\",\"data\":{}}");
                }
            };
        }
    }
}
