/*
 * Opens the service report page for every calculated piping and ventilation system in the active
 * document. The calculation GUIDs from both wrappers are merged into one HashSet, so a GUID found
 * by both is sent once. Each GUID becomes its own ids[] query entry.
 */
namespace PrivoNo.Interface.Commands.Reports
{
    using System.Collections.Generic;
    using Autodesk.Revit.Attributes;
    using CloudService;
    using EngineeringSystems.MEPSystemsWrappers;
    using Library.Exceptions;
    using Resources;
    using global::PrivoNo.Utils;

    [Transaction(TransactionMode.Manual)]
    public class ReportEngineeringSystems : ServiceWindowCommand
    {
        protected override URL URL(URL URL)
        {
            URL.Path = "esc/calculator/report";
            HashSet<string> systemGuids = CloudSupplyReturnPipingMEPSystem.GetAllPipingSystemsCalculations(_Revit.Application.ActiveUIDocument.Document);
            systemGuids.UnionWith(CloudVentilationMEPSystem.GetAllVentilationSystemsCalculations(_Revit.Application.ActiveUIDocument.Document));

            // With no calculated systems, a KnownErrorException is thrown instead of returning a
            // URL for an empty report.
            if (systemGuids.Count == 0)
            {
                throw new KnownErrorException(KnownErrors.ProjectDoesntContainCalculatedSystems);
            }
            
            foreach (string id in systemGuids)
            {
                URL.AddQuery("ids[]", id);
            }
            return URL;
        }
    }
}
