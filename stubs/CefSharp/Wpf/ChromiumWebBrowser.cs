// Plain stand-in of the CefSharp embedded browser (a renderer, not rebuilt here): the WPF control.
// It renders nothing: it becomes initialized when it is loaded into a window, Load records the address
// and raises the loading events, ExecuteScriptAsync records the script.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control
    {
        public ChromiumWebBrowser()
        {
            Loaded += OnLoaded;
        }

        public IDownloadHandler DownloadHandler { get; set; }

        public bool IsBrowserInitialized { get; private set; }

        public string Address { get; private set; }

        public List<string> ExecutedScripts { get; } = new List<string>();

        public event EventHandler IsBrowserInitializedChanged;

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;

        public void Load(string url)
        {
            Address = url;
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(true));
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false));
        }

        public void ExecuteScriptAsync(string script)
        {
            ExecutedScripts.Add(script);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!IsBrowserInitialized)
            {
                IsBrowserInitialized = true;
                IsBrowserInitializedChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
