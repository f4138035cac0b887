/*
 * Shows a Revit task dialog with the plugin's title, header and footer, and a body text into which
 * the current plugin version is substituted.
 */
namespace PrivoNo.Interface.Commands.Settings
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Resources;
    using PrivoNo.Settings;

    /// <summary>
    /// Команда отображения сведений о плагине
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AboutPlugin : PrivoNoExternalCommandBase
    {
        protected override Result ExecuteCore(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            new TaskDialog(Messages.AboutPluginTitle)
            {
                MainInstruction = Messages.AboutPluginHeader,
                MainContent = string.Format(Messages.AboutPluginText, RuntimeSettings.Current.PluginVersion),
                FooterText = Messages.AboutPluginAdditionalInfo
            }.Show();
            return Result.Succeeded;
        }
    }
}
