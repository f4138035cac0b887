using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PrivoNo.Settings;

// The add-in keeps process-wide state (settings, the active document, the browser service).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrivoNo.Tests
{
    /// <summary>
    /// Does the host's part once per test run: a stand-in Revit session with an open project,
    /// the add-in's runtime settings initialised from it, and the shared-parameter file laid down
    /// under the literal name the add-in builds (its paths use Windows separators).
    /// </summary>
    public static class Host
    {
        public static readonly UIApplication UIApp;
        public static readonly UIControlledApplication ControlledApp;

        static Host()
        {
            var app = new Autodesk.Revit.ApplicationServices.Application { Language = LanguageType.English_USA, VersionBuild = "25.0.2.419" };
            UIApp = new UIApplication(app);
            ControlledApp = new UIControlledApplication(UIApp);
            NewProject();
            RuntimeSettings.Initialize(ControlledApp);
            var dir = Path.GetDirectoryName(typeof(RuntimeSettings).Assembly.Location);
            foreach (var file in Directory.GetFiles(Path.Combine(dir, "Files", "SPF")))
                File.Copy(file, Path.Combine(dir, "Files\\SPF\\" + Path.GetFileName(file)), true);
        }

        /// <summary>Opens a new empty project as the active document.</summary>
        public static Document NewProject() => UIApp.OpenAndActivateDocument(new Document(UIApp.Application)).Document;
    }
}
