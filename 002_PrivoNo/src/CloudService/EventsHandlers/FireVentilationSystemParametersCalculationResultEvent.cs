/*
 * Applies fire ventilation parameter results from the browser to the calculation registered
 * beforehand in the static field. It closes the browser and passes the calculation id and the
 * supply and exhaust results to SetParamsToSystems. It then shows a completion message and clears
 * the field.
 */
using System;
using PrivoNo.EngineeringSystems;
using PrivoNo.Interface;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;

namespace PrivoNo.CloudService.EventsHandlers
{
    internal class FireVentilationSystemParametersCalculationResultEvent : IEvent
    {
        /// <summary>
        /// The code that starts the calculation must set this before this event arrives.
        /// </summary>
        public static PrivoNo.EngineeringSystems.FireVentilationSystemParametersCalculation? FireVentilationParametersCalculation_Systems;

        /// <inheritdoc/>
        public void Handle(dynamic data)
        {
            // This check is outside the try, so a missing calculation escapes to the caller rather
            // than reaching ErrorHandler.
            if(FireVentilationParametersCalculation_Systems == null)
            {
                throw new Exception("Current calculating fire ventilation system must be set.");
            }

            Browser.Instance.Close();
            try
            {
                var calculation = FireVentilationParametersCalculation_Systems;

                string calcId = data["calcId"];
                string resultSupply = data["resultSupply"];
                string resultExhaust = data["resultExhaust"];

                calculation.SetParamsToSystems(calcId, resultSupply, resultExhaust);
                MessageWindow.Info(Messages.CalculationEnded, Messages.SmokeExhaustSystemParamtersCalculationEnded, "");
                // The field is cleared only on success; after an exception, the calculation stays
                // registered.
                FireVentilationParametersCalculation_Systems = null;
            }
            catch (Exception ex)
            {
                ErrorHandler.Instance.Handle(ex);
            }
        }
    }
}
