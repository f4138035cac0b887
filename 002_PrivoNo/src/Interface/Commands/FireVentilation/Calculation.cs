/*
 * Plugs the fire ventilation variant into the shared system calculation command: a ventilation
 * system that sizes ducts without balancing, the ventilation selection prompt, and its own
 * calculation type key.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Interface;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;

namespace PrivoNo.Interface.Commands.FireVentilation
{
    [Transaction(TransactionMode.Manual)]
    public class Calculation : AbstractEngineeringSystemCalculationCommand
    {
        protected override EngineeringSystem GetEngineeringSystemToCalculate(UIApplication app)
        {
            // The third argument is true here and false in the ordinary ventilation Sizing
            // command, which otherwise builds the same system.
            return new VentilationSystem(app, CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING, true);
        }

        protected override void ShowSelectMessage()
        {
            MessageWindow.Info(Messages.SystemSelectionForCalculationTitle, Messages.SelectVentilationSystemForCalculation, "");
        }

        protected override string GetCalculationType()
        {
            return "ESCT_FIRE_VENTILATION";
        }
    }
}
