/*
 * Receives an engineering calculation result from the browser and stores it on the system
 * registered beforehand in the static CurrentCalculatingEngineeringSystem. The result JSON and its
 * id go to SaveCalculationResult. For a heating hydronic system, the user is then asked whether to
 * run RecalculateRadiators with the stored CommandData. The static field must be set before the
 * event arrives, and it is cleared after a successful save.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Serilog;
using System;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Enums;
using PrivoNo.Interface;
using PrivoNo.Interface.Commands.Heating.Calculations;
using PrivoNo.Library.Exceptions;

namespace PrivoNo.CloudService.EventsHandlers
{
    internal class EngineeringCalculationResultEvent : IEvent
    {
        /// <summary>
        /// Shared across handler instances: the code that starts a calculation sets it, and this
        /// handler reads it when the result returns.
        /// </summary>
        public static EngineeringSystem? CurrentCalculatingEngineeringSystem;
        /// <summary>
        /// Passed to RecalculateRadiators.Execute when the user accepts the radiator recalculation
        /// prompt.
        /// </summary>
        public static ExternalCommandData? CommandData;

        /// <inheritdoc/>
        public void Handle(dynamic data)
        {
            // This check sits before the try, so a missing system propagates to the caller instead
            // of reaching ErrorHandler, and the browser is not closed.
            if (CurrentCalculatingEngineeringSystem == null)
            {
                throw new ArgumentNullException("Current calculating engineering system must be set.");
            }
            Browser.Instance.Close();
            try
            {
                Newtonsoft.Json.Linq.JObject calculationResult;
                string calculationId;

                var system = CurrentCalculatingEngineeringSystem;

                // ToObject turns the calculationResult token into the JObject that
                // SaveCalculationResult takes.
                calculationResult = ((Newtonsoft.Json.Linq.JToken)data.calculationResult).ToObject<Newtonsoft.Json.Linq.JObject>();
                calculationId = (string)data.id;

                system.SaveCalculationResult(calculationResult, calculationId);

                PrivoNo.EngineeringSystems.HydronicSystem? hydronicSystem = CurrentCalculatingEngineeringSystem as PrivoNo.EngineeringSystems.HydronicSystem;
                // Only heating hydronic systems show the radiator recalculation prompt; every
                // other system skips it.
                if (hydronicSystem is not null && hydronicSystem.SystemType == HydronicSystemType.HEATING)
                {
                        if (TaskDialog.Show("Расчет системы", "Расчет системы окончен. Хотите пересчитать радиаторы?", TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No) == TaskDialogResult.Yes)
                        {
                            RecalculateRadiators command = new RecalculateRadiators();
                            string messages = string.Empty;
                            command.Execute(CommandData, ref messages, new ElementSet());
                        }
                }
                // This line runs only when every step above succeeds; after an exception, the
                // system stays registered.
                CurrentCalculatingEngineeringSystem = null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Debug(ex, ex.Message);
                ErrorHandler.Instance.Handle(ex);
            }
        }

        private static string GetFullClassName(Type type)
        {
            var fullName = type?.FullName;
            if (fullName == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            return fullName;
        }
    }
}
