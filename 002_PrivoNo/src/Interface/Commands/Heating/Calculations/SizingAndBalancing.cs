/*
 * Heating calculation command that gives the base calculation command the hydronic calculation
 * type tag, a selection prompt, and a heating HydronicSystem set to CALCULATE_DIMENSIONS.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.EngineeringSystems.Enums;
using PrivoNo.Resources;

namespace PrivoNo.Interface.Commands.Heating.Calculations
{
  [Transaction(TransactionMode.Manual)]
  public class SizingAndBalancing : AbstractEngineeringSystemCalculationCommand
  {
    protected override string GetCalculationType()
    {
      return "ESCT_HYDRONIC";
    }

    protected override EngineeringSystem GetEngineeringSystemToCalculate(UIApplication app)
    {
      // Passes CALCULATE_DIMENSIONS instead of the no-balancing variant that Sizing uses; the type
      // tag and prompt are the same.
      return new HydronicSystem(app, CalculationType.CALCULATE_DIMENSIONS) { SystemType = HydronicSystemType.HEATING };
    }

    protected override void ShowSelectMessage()
    {
      MessageWindow.Info(Messages.SystemSelectionForCalculationTitle, Messages.HydraulicSystemElementSelection, "");
    }
  }
}
