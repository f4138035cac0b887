using System;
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
            Browser.IsBrowserInitializedChanged += Browser_IsBrowserInitializedChanged;
        }

        private void Browser_IsBrowserInitializedChanged(object sender, EventArgs e)
        {
            if (Browser.IsBrowserInitialized)
            {
                Client.Instance.SendMessage("{\"event\":\"EVT_BROWSER_IS_READY\",\"data\":{}}");
            }
        }
    }
}
