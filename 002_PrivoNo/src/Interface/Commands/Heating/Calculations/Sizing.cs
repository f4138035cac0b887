/*
 * Heating calculation command that gives the base calculation command the hydronic calculation
 * type tag, a selection prompt, and a heating HydronicSystem set to calculate dimensions without
 * balancing.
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
  public class Sizing : AbstractEngineeringSystemCalculationCommand
  {
    protected override string GetCalculationType()
    {
      return "ESCT_HYDRONIC";
    }

    protected override EngineeringSystem GetEngineeringSystemToCalculate(UIApplication app)
    {
      // This CalculationType is the only difference from SizingAndBalancing.
      return new HydronicSystem(app, CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING) { SystemType = HydronicSystemType.HEATING };
    }

    protected override void ShowSelectMessage()
    {
      MessageWindow.Info(Messages.SystemSelectionForCalculationTitle, Messages.HydraulicSystemElementSelection, "");
    }
  }
}
