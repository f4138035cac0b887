using System;
using CefSharp;
using CefSharp.Wpf;

namespace PrivoNo
{
    /// <summary>
    /// Single shared instance. Instance throws until Initialize has run, and Initialize throws if
    /// it is called a second time.
    /// </summary>
    public class MainWindowInstance
    {
        private static MainWindowInstance _Instance;

        MainWindow _Window;

        public static MainWindowInstance Instance
        {
            get
            {
                if (_Instance == null)
                {
                    throw new Exception("MainWindowInstance is not initialized.");
                }
                return _Instance;
            }
        }

        public static void Initialize(MainWindow window)
        {
            if (_Instance != null)
            {
                throw new Exception("MainWindowInstance already been initialized.");
            }
            _Instance = new MainWindowInstance(window);
        }

        private MainWindowInstance(MainWindow window)
        {
            _Window = window;
        }

        public void Navigate(string url, string script)
        {
            // Invoke runs the body on the window's UI thread, where the browser lives, and blocks
            // the caller until it has finished.
            _Window.Dispatcher.Invoke(() =>
            {
                ChromiumWebBrowser browser = _Window.Browser;
                if (!string.IsNullOrEmpty(script))
                {
                    // The handler is declared as null first so that the lambda can refer to itself
                    // when it unsubscribes.
                    EventHandler<LoadingStateChangedEventArgs> onLoaded = null;
                    onLoaded = (sender, e) =>
                    {
                        if (!e.IsLoading)
                        {
                            // Unsubscribing here makes the script run only once, after the first
                            // completed load. Later navigations do not run it again.
                            browser.LoadingStateChanged -= onLoaded;
                            browser.ExecuteScriptAsync(script);
                        }
                    };
                    // The handler is subscribed before Load, so the completed-load event cannot
                    // fire before there is a handler to see it.
                    browser.LoadingStateChanged += onLoaded;
                }
                browser.Load(url);
            });
        }
    }
}
