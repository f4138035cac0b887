using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.IO;
using System;
using Autodesk.Revit.UI;
using Serilog.Events;
using PrivoNo.Interface;
using PrivoNo.Utils;

namespace PrivoNo.Settings;

/// <summary>
/// Global, read‑mostly runtime configuration for the plugin.
/// Access via <see cref="RuntimeSettings.Current"/>.
/// </summary>
public sealed class PluginSettings
{
    /// <summary>
    /// Last known Revit UI application wrapper.
    /// </summary>
    public UIApplication UIApp { get; set; }

    /// <summary>
    /// Logging level emitted by the system
    /// </summary>
    public LogEventLevel LogLevel { get; set; } = LogEventLevel.Debug;

    /// <summary>
    /// Unified timeout for any outbound HTTP(S) activity.
    /// </summary>
    public TimeSpan HttpTimeout { get; set; } = TimeSpan.FromMinutes(3);

    /// <summary>
    /// Gets the current version of the plugin specified in VersionAttribute
    /// </summary>
    public string PluginVersion => Assembly
        .GetExecutingAssembly()
        .GetCustomAttributes<VersionAttribute>()
        .First()
        .Version;
    
    /// <summary>
    /// Full path (including filename) of the plugin's log file.
    /// </summary>
    public string LogFilePath { get; set; } =
        Path.Combine(
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? ".",
            "plugin.log"
        );

    /// <summary>
    /// Shared, long‑lived HTTP client instance.
    /// </summary>
    public HttpClient HttpClient { get; } = new HttpClient();
    
    /// <summary>
    /// Public service URL
    /// </summary>
    public URL ServiceURL
    {
        // Builds a fresh URL on every read, so changes to Language or version apply at once.
        get
        {
            var url = new URL();
            url.Scheme = "https";
            url.Host = "app.engineering-service.example";
            // PRIVONO_SERVICE_URL (e.g. http://localhost:5080) points the plugin at another
            // service, such as the stand-in in stubs/CloudService; unset, the host above is used.
            string serviceUrl = Environment.GetEnvironmentVariable("PRIVONO_SERVICE_URL");
            if (!string.IsNullOrEmpty(serviceUrl))
            {
                var service = new Uri(serviceUrl);
                url.Scheme = service.Scheme;
                url.Host = service.Host;
                url.Port = service.Port;
            }
            // Language is added first, so its parameter precedes the o2_* pairs.
            LanguageUtils.AddLanguageToURL(ref url);
            url.AddQuery("o2_from", "revit");
            // Reads RevitVersion through RuntimeSettings.Current, which throws before Initialize
            // has run.
            url.AddQuery("o2_from_version", RuntimeSettings.Current.RevitVersion);
            // Sends only the major part: a PluginVersion of "2.4.1" gives o2_version=2.
            url.AddQuery("o2_version", this.PluginVersion.Split('.')[0]);
            return url;
        }
    }

    /// <summary>
    /// Host window handle for a Revit application.
    /// </summary>
    public JtWindowHandle WindowHandle { get; set; } = new JtWindowHandle(Autodesk.Windows.ComponentManager.ApplicationWindow);
    
    /// <summary>
    /// Current Revit version
    /// </summary>
    public string RevitVersion { get; set; } = string.Empty;

    /// <summary>
    /// Current setted language
    /// </summary>
    public string Language { get; set; } = string.Empty;

    /// <summary>
    /// Gets the default language code.
    /// </summary>
    public string DefaultLanguage { get; } = "en-US";

    public PluginSettings()
    {
        
    }
}
