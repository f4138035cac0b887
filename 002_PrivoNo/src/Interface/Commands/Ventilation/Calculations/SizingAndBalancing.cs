/*
 * Ventilation sizing with balancing: same prompt and calculation type key as Sizing, but the
 * ventilation system is built with CALCULATE_DIMENSIONS rather than the no-balancing variant.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PrivoNo.CloudService;
using PrivoNo.CloudService.EventsHandlers;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Interface;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.Interface.Commands.Ventilation.Calculations
{
    [Transaction(TransactionMode.Manual)]
    public class SizingAndBalancing : AbstractEngineeringSystemCalculationCommand
    {
        protected override EngineeringSystem GetEngineeringSystemToCalculate(UIApplication app)
        {
            return new VentilationSystem(app, CalculationType.CALCULATE_DIMENSIONS, false);
        }

        protected override void ShowSelectMessage()
        {
            MessageWindow.Info(Messages.SystemSelectionForCalculationTitle, Messages.SelectVentilationSystemForCalculation, "");
        }

        protected override string GetCalculationType()
        {
            // Shares this key with Sizing, so the two commands differ only in the calculation type
            // given to the system.
            return "ESCT_COMMON_VENTILATION";
        }
    }
}
