using System;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Serilog;
using PrivoNo.Interface;
using PrivoNo.CloudService;
using PrivoNo.Utils;

namespace PrivoNo.Settings;

/// <summary>
/// Process‑wide entry point for runtime configuration.
///
/// Usage:
///   // at startup
///   RuntimeSettings.Initialize(application); // Main UIApplication
///   // later
///   uiApplicationWindow = RuntimeSettings.Current.UIApp;
/// </summary>
public static class RuntimeSettings
{
    // ReSharper disable once InconsistentNaming
    private static PluginSettings _current = null;

    /// <summary>
    /// Current, fully constructed settings. Throws if not yet initialized.
    /// </summary>
    public static PluginSettings Current
    {
        get
        {
            // Throws rather than returning null, so callers get a clear message when used before
            // Initialize.
            if (_current == null)
            {
                throw new InvalidOperationException(
                    "RuntimeSettings are not initialized. Call Initialize() first.");
            }
            return _current;
        }
    }

    /// <summary>
    /// Indicates whether <see cref="Initialize"/> has been called successfully.
    /// </summary>
    public static bool IsInitialized { get; private set; }

    /// <summary>
    /// Created at type load, so panels can register before Initialize runs.
    /// </summary>
    private static MenuSettings _menuSettings = new MenuSettings();

    /// <summary>
    /// Gets the shared menu settings instance so panels can register themselves here.
    /// </summary>
    public static MenuSettings MenuSettings => _menuSettings;

    /// <summary>
    /// Initializes configuration from a Revit <see cref="UIControlledApplication"/>.
    /// Safe to call multiple times – only the first call wins.
    /// </summary>
    /// <param name="application">
    /// The Revit UIControlledApplication supplied by the add‑in entry point.
    /// </param>
    public static void Initialize(UIControlledApplication application)
    {
        // The getUiApp lambda ignores its argument and takes Application from a fresh
        // RibbonItemEventArgs.
        InitializeCore(
            application,
            uiApp => new RibbonItemEventArgs().Application,
            app => app.ControlledApplication.VersionBuild,
            LanguageUtils.EnsureCultureInitialized,
            app =>
            {
                // Removing before adding keeps a single subscription if this runs again.
                app.Idling -= OnIdling;
                app.Idling += OnIdling;
            });
    }

    /// <summary>
    /// Initializes configuration from a UIApplication instance, used by loaders
    /// </summary>
    public static void Initialize(UIApplication application)
    {
        // Hooks assembly resolution before culture setup, which may load the resource assembly;
        // only once, as the handler is never removed.
        if (!IsInitialized)
            ResolveAssemblyResources();

        InitializeCore(
            application,
            uiApp => uiApp,
            app => app.Application.VersionBuild,
            LanguageUtils.EnsureCultureInitialized,
            app =>
            {
                app.Idling -= OnIdling;
                app.Idling += OnIdling;
            });
    }

    /// <summary>
    /// Resolve language-related assemblies (Bellavex.cloud.resources.dll) that must be loaded
    /// from the same folder as the plugin, e.g. inside bundle ru-RU/Bellavex.cloud.resources.dll.
    /// </summary>
    private static void ResolveAssemblyResources()
    {
        // A new handler is added on each call; the lambda is never removed.
        AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
        {
            // Returning null lets other resolvers or the default lookup try the remaining
            // assemblies.
            if (!args.Name.Contains("Bellavex.cloud.resources"))
                return null;

            // Always looks in the ru-RU subfolder, whatever culture was requested.
            var assemblyPath = System.IO.Path.Combine(GetExecutingDirectory(), @"ru-RU\Bellavex.cloud.resources.dll");
            if (!System.IO.File.Exists(assemblyPath))
            {
                return null;
            }

            return System.Reflection.Assembly.LoadFrom(assemblyPath);
        };
    }
    
    /// <summary>
    /// Gets the directory where the current assembly is executing.<br/>
    /// If the assembly location is not available, it falls back to the build path specified in <see cref="BuildPathAttribute"/>.
    /// </summary>
    public static string GetExecutingDirectory()
    {
        var assembly = System.Reflection.Assembly.GetExecutingAssembly();
        var location = assembly.Location;
        // First() throws if BuildPathAttribute is missing, even when Location is available.
        var buildPath = assembly
            .GetCustomAttributes<BuildPathAttribute>()
            .First()
            .Path;

        // Location is empty when the assembly was loaded from bytes, so the build path is used
        // instead.
        if (string.IsNullOrEmpty(location))
            return buildPath;

        return System.IO.Path.GetDirectoryName(location);
    }

    /// <summary>
    /// Shared initialization logic supporting different Revit event handler signatures.
    /// </summary>
    private static void InitializeCore<TApp>(
        TApp application,
        Func<TApp, UIApplication> getUiApp,
        Func<TApp, string> getVersion,
        Func<TApp, string> ensureCulture,
        Action<TApp> attachIdling)
    {
        // Only the first call takes effect; later calls, with either overload, return here.
        if (IsInitialized) return;

        _current = new PluginSettings
        {
            
            RevitVersion = getVersion(application),
            WindowHandle = new JtWindowHandle(Autodesk.Windows.ComponentManager.ApplicationWindow),
            UIApp = getUiApp(application)
        };
        // Must happen before any request goes through the shared client, since HttpClient rejects
        // Timeout changes after that.
        _current.HttpClient.Timeout = _current.HttpTimeout;

        // Attach Idling event to current application
        attachIdling(application);

        // Ensure localization culture is initialized once
        _current.Language = ensureCulture(application);

        // A logging failure must not stop the add-in from starting.
        try
        {
            ConfigureLogging();
        }
        catch (Exception)
        {
            Console.WriteLine("Logger error. Logging disabled");
        }

        // Set last, so a throw from the steps above leaves initialization able to run again,
        // though _current is already replaced.
        IsInitialized = true;
    }

    /// <summary>
    /// Configures Serilog logger.
    /// </summary>
    private static void ConfigureLogging()
    {
        var level = _current.LogLevel;
        try
        {
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Is(level)
                .WriteTo.File(_current.LogFilePath)
                .CreateLogger();
        }
        catch
        {
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Is(level)
                .CreateLogger();
        }
    }

    /// <summary>
    /// Single Idling handler: registers current document idling and toggles panel visibility by context.
    /// </summary>
    private static void OnIdling(object sender, IdlingEventArgs e)
    {
        // Runs on every idle tick before the document check, so it also runs with no open
        // document.
        CloudService.EventHandler.Instance.Application_OnIdling();

        // With no active document, panel visibility is left unchanged.
        var doc = (sender as UIApplication)?.ActiveUIDocument?.Document;
        if (doc == null) return;

        // Project panels and family-editor panels are always shown in opposite states.
        var inProject = doc.IsFamilyDocument == false;
        foreach (var panel in MenuSettings.InProjectPanels)
        {
            panel.Visible = inProject;
        }

        foreach (var panel in MenuSettings.InFamilyEditorPanels)
        {
            panel.Visible = !inProject;
        }
    }
}
