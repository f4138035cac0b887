/*
 * Sizes a VRF system on the remote calculation service and stores the returned result on the
 * model. Execute builds the system, prompts the user, takes its JSON and any earlier calculation
 * id, posts both, and hands the returned configuration and new id to SaveCalculationResult.
 * ShowSelectMessage is also called by OfferForming.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using PrivoNo.CloudService;
using PrivoNo.CloudService.EventsHandlers;
using PrivoNo.DB;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Equipment;
using PrivoNo.Interface;
using PrivoNo.Interface.Commands;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.Interface.Commands.VRF.Calculation
{
    [Transaction(TransactionMode.Manual)]
    public class Calculation : IExternalCommand
    {
        public static EngineeringSystem GetEngineeringSystemToCalculate(UIApplication app)
        {
            return new VRFSystem(app, CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING, false);
        }

        /// <summary>
        /// The call counts as successful only when the raw reply contains "System is calculated";
        /// otherwise it throws with the reply's message field, or a generic VRF error when there is
        /// none. The reply is parsed before that check, so a non-JSON reply fails in parsing. An
        /// empty id sends no id query.
        /// </summary>
        protected JObject SendDataToServer(string data, string id)
        {
            var URL = RuntimeSettings.Current.ServiceURL;
            URL.Path = "vrfSystemCalculationApi/calc";
            if (id != "")
            {
                URL.AddQuery("id", id);
            }
            var responseText = HTTPUtils.POST(URL.Uri, data);
            dynamic response = JObject.Parse(responseText);
            if (!responseText.Contains("System is calculated"))
            {
                if (response["message"] != null)
                {
                    throw new Exception((string)response["message"]);
                }
                throw new Exception(UnknownErrors.VRFSystemCalculationError);
            }
            return response;
        }

        public static void ShowSelectMessage()
        {
            MessageWindow.Info(Messages.VRFSystemSelectionTitle, Messages.VRFSystemSelection, "");
        }


        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                var calculatingEngineeringSystem = GetEngineeringSystemToCalculate(commandData.Application);
                ShowSelectMessage();
                var systemJSON = calculatingEngineeringSystem.GetSystemJSONData();
                // These static fields are set before the request is sent, so they hold this system
                // even if the request later throws.
                EngineeringCalculationResultEvent.CurrentCalculatingEngineeringSystem = calculatingEngineeringSystem;
                EngineeringCalculationResultEvent.CommandData = commandData;
                var CalcID = calculatingEngineeringSystem.GetCalcID();
                dynamic response = SendDataToServer(systemJSON, CalcID);

                // The reply is dynamic, so a missing configuration or data.id only fails here at
                // run time and is then reported through ErrorHandler.
                calculatingEngineeringSystem.SaveCalculationResult(response.configuration, (string)response.data.id);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                ErrorHandler.Instance.Handle(ex);
                return Result.Failed;
            }
            return Result.Succeeded;
        }
    }
}
