/*
 * Revit external application entry point: on startup it initialises runtime settings and then
 * builds the add-in menu, showing any exception in a warning window instead of letting it escape.
 */
using Autodesk.Revit.UI;
using System;

namespace PrivoNo
{
    public class Main : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            // Succeeded is returned even when setup failed, because SetupOnStartup catches and
            // reports its own errors.
            SetupOnStartup(application);
            return Result.Succeeded;
        }

        private static void SetupOnStartup(UIControlledApplication application)
        {
            try
            {
                // Settings come first; if their initialisation throws, the menu is never created.
                Settings.RuntimeSettings.Initialize(application);
                Interface.MainMenu.Instance.CreateMenu(application);
            }
            catch (Exception ex)
            {
                // The warning carries the exception message, its stack trace and the exception
                // object.
                Interface.Forms.WarningWindow.OpenWarningWindow("Возникла ошибка", $"{ex.Message}\nStack trace: {ex.StackTrace}", ex, Interface.Forms.WarningMode.DEFAULT_WARNING);
            }
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            // No cleanup is done on shutdown.
            return Result.Succeeded;
        }
    }
}
