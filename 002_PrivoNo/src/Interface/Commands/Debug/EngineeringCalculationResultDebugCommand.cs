/*
 * Asks the user to pick a hydronic system, reads a calculation result from a JSON or text file
 * chosen in a dialog, and saves it to that system. The result is stored under the calculation ID
 * that is read from the system before the file is opened.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Windows.Forms;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;

namespace PrivoNo.Interface.Commands.Debug
{
  [Transaction(TransactionMode.Manual)]
  public class EngineeringCalculationResultDebugCommand : PrivoNoExternalCommandBase
  {
    protected override Result ExecuteCore(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      MessageWindow.Info(PrivoNo.Resources.Messages.SystemSelectionForCalculationTitle, PrivoNo.Resources.Messages.HydraulicSystemElementSelection, "");

      EngineeringSystem system = GetEngineeringSystemToCalculate(commandData.Application);

      // The returned data is discarded; the call runs before GetCalcID on the same system.
      system.GetSystemJSONData();
      string calcID = system.GetCalcID();

      OpenFileDialog ofd = new OpenFileDialog();
      ofd.Filter = "JSON (*.json)|*.json|Text Files (*.txt)|*.txt";

      // Closing the dialog without choosing a file ends the command as Cancelled, and nothing is
      // saved.
      if (ofd.ShowDialog() != DialogResult.OK)
        return Result.Cancelled;

      string jsonString;
      using (FileStream fs = File.OpenRead(ofd.FileName))
      {
        using (StreamReader sr = new StreamReader(fs))
          jsonString = sr.ReadToEnd();
      }

      // Parse throws on text that is not a JSON object, so a malformed file stops the command
      // before SaveCalculationResult runs.
      JObject jResult = JObject.Parse(jsonString);

      system.SaveCalculationResult(jResult, calcID);

      return Result.Succeeded;
    }

    private EngineeringSystem GetEngineeringSystemToCalculate(UIApplication app)
    {
      return new HydronicSystem(app, CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING);
    }
  }
}
