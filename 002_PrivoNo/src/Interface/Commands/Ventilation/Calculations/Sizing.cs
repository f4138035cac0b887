/*
 * Ordinary ventilation sizing command: plugs into the shared system calculation command a
 * ventilation system that sizes ducts without balancing, the ventilation selection prompt and the
 * common ventilation calculation type.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Interface;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;

namespace PrivoNo.Interface.Commands.Ventilation.Calculations
{
    [Transaction(TransactionMode.Manual)]
    public class Sizing : AbstractEngineeringSystemCalculationCommand
    {
        protected override EngineeringSystem GetEngineeringSystemToCalculate(UIApplication app)
        {
            // Differs from SizingAndBalancing only in the calculation type passed here.
            return new VentilationSystem(app, CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING, false);
        }

        protected override void ShowSelectMessage()
        {
            MessageWindow.Info(Messages.SystemSelectionForCalculationTitle, Messages.SelectVentilationSystemForCalculation, "");
        }

        protected override string GetCalculationType()
        {
            return "ESCT_COMMON_VENTILATION";
        }
    }
}
