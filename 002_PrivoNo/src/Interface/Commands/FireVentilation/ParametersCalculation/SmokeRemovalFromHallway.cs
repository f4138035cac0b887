/*
 * Smoke removal calculator command for hallways: it reuses the whole selection and browser flow of
 * SmokeRemoval and only sets the calculator type sent in the query string.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PrivoNo.CloudService;
using PrivoNo.CloudService.EventsHandlers;
using PrivoNo.EngineeringSystems;
using PrivoNo.Interface;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;
using PrivoNo.Settings;
using PrivoNo.Utils;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation
{
    [Transaction(TransactionMode.Manual)]
    public class SmokeRemovalFromHallway : SmokeRemoval
    {
        protected override string CalcType()
        {
            return "SmokeRemovalFromHallway";
        }
    }
}
