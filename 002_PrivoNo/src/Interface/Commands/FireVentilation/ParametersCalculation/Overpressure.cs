/*
 * Base ribbon command for fire-ventilation overpressure calculations; each subclass supplies only
 * the calculator type key. Execute builds a calculator URL with that type from the service URL,
 * then prompts the user. It runs supply-system selection through an object held in a static field
 * of the result-event class. It then opens the browser either on a new calculation of that type
 * or, when the selected system already has a numeric calculation id, on that id.
 */
namespace PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation
{
    using System;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using CloudService;
    using CloudService.EventsHandlers;
    using EngineeringSystems;
    using global::PrivoNo.Settings;
    using global::PrivoNo.Utils;
    using Library.Exceptions;
    using Resources;

    [Transaction(TransactionMode.Manual)]
    public abstract class Overpressure : IExternalCommand
    {
        protected abstract string CalcType();

        public Result Execute(ExternalCommandData revit, ref string message, ElementSet elements)
        {
            try
            {
                URL URL = RuntimeSettings.Current.ServiceURL;
                URL.Path = "aisr/calculator/calc";
                URL.AddQuery("type", this.CalcType());
                // A new selection object replaces whatever an earlier run left in this static
                // field, before any selection happens.
                FireVentilationSystemParametersCalculationResultEvent.FireVentilationParametersCalculation_Systems = new FireVentilationSystemParametersCalculation();
                MessageWindow.Info(Messages.SystemSelectionForCalculationTitle, Messages.SelectOverpressureSystemElement);
                FireVentilationSystemParametersCalculationResultEvent.FireVentilationParametersCalculation_Systems.SelectSupplySystem();
                int selectedSystemId = 0;
                // If SupplySystemCalcId parses as an int, the URL is rebuilt from ServiceURL with
                // an id query. For example, "42" gives aisr/calculator/calc with id=42. Any other
                // value, including null, keeps the type URL built above.
                if (int.TryParse(FireVentilationSystemParametersCalculationResultEvent.FireVentilationParametersCalculation_Systems.SupplySystemCalcId, out selectedSystemId))
                {
                    URL = RuntimeSettings.Current.ServiceURL;
                    URL.Path = "aisr/calculator/calc";
                    URL.AddQuery("id", selectedSystemId.ToString());
                }
                Browser.Instance.Open(URL);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Any error other than cancellation goes to the shared error handler, and Revit
                // gets Failed.
                ErrorHandler.Instance.Handle(ex);
                return Result.Failed;
            }

            // Also reached after an OperationCanceledException, such as a cancelled pick. That
            // exception is swallowed, so the command still reports Succeeded, and no browser opens
            // if it was thrown before the Open call.
            return Result.Succeeded;
        }
    }
}
