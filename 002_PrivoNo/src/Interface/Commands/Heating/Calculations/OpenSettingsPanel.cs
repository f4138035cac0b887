/*
 * Ribbon command that opens the hydraulic settings panel for the document in the active UI
 * document. It reports Succeeded as soon as the open call returns.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PrivoNo.Interface.Forms;

namespace PrivoNo.Interface.Commands.Heating.Calculations
{
    [Transaction(TransactionMode.Manual)]
    internal class OpenSettingsPanel : PrivoNoExternalCommandBase
    {
        protected override Result ExecuteCore(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            HydraulicSettingsPanel.OpenHydrolicSettingsPanel(commandData.Application.ActiveUIDocument.Document);
            return Result.Succeeded;
        }
    }
}
