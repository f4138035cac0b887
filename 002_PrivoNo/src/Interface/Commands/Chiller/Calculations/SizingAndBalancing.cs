/*
 * Ribbon command that sizes and balances a chiller–fancoil hydronic system. It fills in the same
 * three hooks of AbstractEngineeringSystemCalculationCommand as Sizing: the calculation type key,
 * the system to calculate and the selection prompt.
 */
namespace PrivoNo.Interface.Commands.Chiller.Calculations
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.UI;
    using EngineeringSystems;
    using EngineeringSystems.Calculation;
    using Resources;
    using Forms;
    using EngineeringSystems.Enums;

    [Transaction(TransactionMode.Manual)]
    public class SizingAndBalancing : AbstractEngineeringSystemCalculationCommand
    {
        protected override string GetCalculationType() => "ESCT_HYDRONIC";

        protected override EngineeringSystem GetEngineeringSystemToCalculate(UIApplication app)
        {
            // Passes CALCULATE_DIMENSIONS rather than the NO_BALANCING mode used by Sizing; the
            // type key, the system type and the prompt are the same.
            return new HydronicSystem(app, CalculationType.CALCULATE_DIMENSIONS) {
			    SystemType = HydronicSystemType.CHILLER_FANCOIL
            };
		}

        protected override void ShowSelectMessage()
        {
            MessageWindow.Info(Messages.SystemSelectionForCalculationTitle, Messages.ChillerFancoilSystemElementSelection);
        }
    }
}
