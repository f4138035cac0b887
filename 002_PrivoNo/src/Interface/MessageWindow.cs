/*
 * Shows the add-in's messages as Revit task dialogs. Each helper builds a dialog, fills its title,
 * instruction and content, and shows it at once. Known errors show the caller's message with an
 * optional description. Unknown errors use texts from the UnknownErrors resources with the message
 * inserted. Warnings are merged into one dialog.
 */
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Text;
using PrivoNo.Resources;
using PrivoNo.Utils;
using System.Windows.Forms;
using TaskDialog = Autodesk.Revit.UI.TaskDialog;

namespace PrivoNo.Interface
{
    /// <summary>
    /// Exposes a raw window handle through IWin32Window, so it can be passed where WinForms expects
    /// an owner window.
    /// </summary>
    public class JtWindowHandle : IWin32Window
    {
        private IntPtr _hwnd;

        public JtWindowHandle(IntPtr h)
        {
            _hwnd = h;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }

    public static class MessageWindow
    {
        public static void UnknownError(string message)
        {
            // The resource string "UnknownErrorOccuredText" serves as the format, and the raw
            // message is substituted into it by string.Format.
            TaskDialog taskDialog = new TaskDialog(UnknownErrors.ResourceManager.GetString("UnknownErrorOccuredTitle"))
            {
                MainInstruction = UnknownErrors.ResourceManager.GetString("UnknownErrorOccuredHeader"),
                MainContent = string.Format(UnknownErrors.ResourceManager.GetString("UnknownErrorOccuredText"), message)
            };
            taskDialog.Show();
        }

        public static void KnownError(string message, string description = "")
        {
            TaskDialog taskDialog = new(KnownErrors.ResourceManager.GetString("ErrorOccuredTitle"));
            taskDialog.MainInstruction = message;
            // Only an exactly empty description leaves the content area unset, so the dialog then
            // shows just the message.
            if (description != "")
            {
                taskDialog.MainContent = description;
            }
            taskDialog.Show();
        }

        public static void Info(string title, string message, string description = "")
        {
            TaskDialog taskDialog = new(title);
            taskDialog.MainInstruction = message;
            if (description != "")
            {
                taskDialog.MainContent = description;
            }
            taskDialog.Show();
        }

        public static void Warning(string warning)
        {
            // Wraps the single warning in a list, so both overloads share one dialog layout.
            Warning(new List<string>() { warning });
        }

        public static void Warning(List<string> warnings)
        {
            // An empty list shows no dialog at all, so callers can pass collected warnings without
            // checking them first.
            if (warnings.Count == 0)
            {
                return;
            }
            // All warnings go into one dialog's content, combined by ConvertToString with a
            // newline argument.
            TaskDialog taskDialog = new(Warnings.WarningsTitle)
            {
                MainInstruction = Warnings.WarningsHeader,
                MainContent = warnings.ConvertToString("\n")
            };
            taskDialog.Show();
        }
    }
}
