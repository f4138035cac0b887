/*
 * Points the service window command at the portal page with type=ventilationUnit, setting the path
 * and query on the address it receives and returning that same object.
 */
using PrivoNo.CloudService;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PrivoNo.CloudService.EventsHandlers;
using PrivoNo.DB;
using PrivoNo.EngineeringSystems;
using PrivoNo.Equipment;
using PrivoNo.Interface;
using PrivoNo.Interface.Commands;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;
using PrivoNo.Settings;

namespace PrivoNo.Interface.Commands.Ventilation.Equipment
{
    [Transaction(TransactionMode.Manual)]
    public class AHU : ServiceWindowCommand
    {
        protected override Utils.URL URL(Utils.URL URL)
        {
            URL.Path = "portal";
            URL.AddQuery("type", "ventilationUnit");
            return URL;
        }
    }
}
