/*
 * Ribbon command that sizes a chiller–fancoil hydronic system without balancing. It fills in three
 * hooks of AbstractEngineeringSystemCalculationCommand: the calculation type key, the system
 * object to calculate and the prompt shown before elements are picked.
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
    public class Sizing : AbstractEngineeringSystemCalculationCommand
    {
        protected override string GetCalculationType() => "ESCT_HYDRONIC";

        protected override EngineeringSystem GetEngineeringSystemToCalculate(UIApplication app)
        {
            // The only difference from SizingAndBalancing is this
            // CALCULATE_DIMENSIONS_NO_BALANCING mode.
            return new HydronicSystem(app, CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING) {
				SystemType = HydronicSystemType.CHILLER_FANCOIL
			};
		}

        protected override void ShowSelectMessage()
        {
            MessageWindow.Info(Messages.SystemSelectionForCalculationTitle, Messages.ChillerFancoilSystemElementSelection);
        }
    }
}
