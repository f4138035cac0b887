/*
 * Opens the smoke removal calculator in the service browser after the user picks one smoke exhaust
 * system and then one compensation system, each preceded by a prompt. Subclasses supply only the
 * calculator type. The picked systems are kept in a static field of
 * FireVentilationSystemParametersCalculationResultEvent rather than a local variable, so code
 * outside this command can reach the same selection.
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

    public abstract class SmokeRemoval : IExternalCommand
    {
        /// <summary>
        /// Value of the "type" query sent to the calculator, for example "SmokeRemovalFromRoom".
        /// </summary>
        protected abstract string CalcType();

        public Result Execute(ExternalCommandData revit, ref string message, ElementSet elements)
        {
            try
            {
                var URL = RuntimeSettings.Current.ServiceURL;
                URL.Path = "aisr/calculator/calc";
                URL.AddQuery("type", CalcType());

                // A fresh selection object replaces any selection left from an earlier run before
                // the two picks are made.
                FireVentilationSystemParametersCalculationResultEvent.FireVentilationParametersCalculation_Systems = new FireVentilationSystemParametersCalculation();

                MessageWindow.Info(Messages.SystemSelectionForCalculationTitle, Messages.SelectSmokeExhaustSystemElement, "");
                FireVentilationSystemParametersCalculationResultEvent.FireVentilationParametersCalculation_Systems.SelectExhaustSystem();
                MessageWindow.Info(Messages.SystemSelectionForCalculationTitle, Messages.SelectCompensationSystemElement, "");
                FireVentilationSystemParametersCalculationResultEvent.FireVentilationParametersCalculation_Systems.SelectSupplySystem();
                // Both systems must carry the same calculation id; a mismatch shows a known error
                // and fails without opening the browser.
                if (FireVentilationSystemParametersCalculationResultEvent.FireVentilationParametersCalculation_Systems.ExhaustSystemCalcId != FireVentilationSystemParametersCalculationResultEvent.FireVentilationParametersCalculation_Systems.SupplySystemCalcId)
                {
                    MessageWindow.KnownError(KnownErrors.IDsOfSmokeExhaustAndCompensationCalculationAreNotTheSame, KnownErrors.IDsOfSmokeExhaustAndCompensationCalculationAreNotTheSameExplanation);
                    return Result.Failed;
                }
                int calcId=0;
                // When the shared id parses as an integer, for example "42", the URL is built
                // again from the service address with id=42; otherwise the address built above
                // with the type query is opened.
                if (int.TryParse(FireVentilationSystemParametersCalculationResultEvent.FireVentilationParametersCalculation_Systems.ExhaustSystemCalcId, out calcId))
                {
                    URL = RuntimeSettings.Current.ServiceURL;
                    URL.Path = "aisr/calculator/calc";
                    URL.AddQuery("id", calcId.ToString());
                }

                Browser.Instance.Open(URL);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {

            }
            catch (System.Exception ex)
            {
                ErrorHandler.Instance.Handle(ex);
                return Result.Failed;
            }
            // A cancelled pick also ends up here, so cancelling counts as success.
            return Result.Succeeded;
        }

    }
}
