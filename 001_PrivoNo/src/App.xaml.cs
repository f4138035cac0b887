/*
 * Starts the app from two command-line arguments: the first names the service channel the client
 * connects to, and the second is the ID of the process whose main window will own this one.
 * Logging goes to a daily file. The service connection is opened first and the window is created
 * second. The window is then shown modally, and startup waits until it closes.
 */
using PrivoNo.CoreWCFCommonLib.WCFInterfaces;
using Serilog;
using Serilog.Events;
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows;
using System.Windows.Interop;

namespace PrivoNo
{
    public partial class App : System.Windows.Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Is(LogEventLevel.Fatal)
                .WriteTo.File("browser.log",
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    fileSizeLimitBytes: 1_073_741_824,
                    rollOnFileSizeLimit: false,
                    retainedFileCountLimit: 31,
                    rollingInterval: RollingInterval.Day
                    )
                .CreateLogger();

            // Any argument count other than exactly two stops startup with an exception before any
            // connection is attempted.
            if (e.Args.Length != 2)
            {
                Log.Debug("No required arguments passed.");
                throw new Exception("No required arguments are passed.");
            }

            // A failed connection throws out of startup here, so no window is ever created.
            Client.Initialize(e.Args[0]);
            Log.Debug("Client initialized.");

            MainWindow window = new MainWindow();
            Log.Debug("Window initialized.");
            MainWindowInstance.Initialize(window);

            // int.Parse throws on a non-numeric second argument, and GetProcessById throws if no
            // process has that ID.
            Process owner = System.Diagnostics.Process.GetProcessById(int.Parse(e.Args[1]));
            WindowInteropHelper helper = new WindowInteropHelper(window);
            helper.Owner = owner.MainWindowHandle;
            
            // ShowDialog blocks until the window closes.
            window.ShowDialog();
        }
    }
}
