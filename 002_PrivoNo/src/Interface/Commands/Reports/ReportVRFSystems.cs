/*
 * Opens the VRF report page for every calculated VRF system in the active document, adding one
 * ids[] query entry per calculation GUID.
 */
namespace PrivoNo.Interface.Commands.Reports
{
    using System.Collections.Generic;
    using Autodesk.Revit.Attributes;
    using EngineeringSystems.MEPSystemsWrappers;
    using Library.Exceptions;
    using Resources;
    using global::PrivoNo.Utils;

    [Transaction(TransactionMode.Manual)]
    public class ReportVRFSystems : ServiceWindowCommand
    {
        protected override URL URL(URL URL)
        {
            URL.Path = "vrf/report";
            HashSet<string> systemGuids = CloudSupplyReturnPipingMEPSystem.GetAllVRFSystemsCalculations(_Revit.Application.ActiveUIDocument.Document);

            // An empty set throws a KnownErrorException instead of returning a report URL with no
            // ids.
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
