/*
 * Two Revit commands that build the query string for the "portal" service window. OutdoorUnit runs
 * a VRF system calculation on the user's selection and reads piping totals and cooling power from
 * the JSON result. It then reads cooling and heating design conditions from the project
 * information element and adds every value as a bracketed save[...] query key. Refnet only sets
 * the path and the type. Each command changes the URL it receives and returns that same instance.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using PrivoNo.DB;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.EngineeringSystems;
using PrivoNo.Interface.Commands.VRF.Calculation;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.Utils;

namespace PrivoNo.Interface.Commands.VRF.Equipment
{
    [Transaction(TransactionMode.Manual)]
    public class OutdoorUnit : ServiceWindowCommand
    {
        protected override URL URL(URL URL)
        {
            URL.Path = "portal";
            URL.AddQuery("type", "externalUnit");

            // The system is calculated for dimensions without balancing. It has to exist before
            // GetSystemJSONData is called below, because the piping values are read from its
            // result.
            var system = new VRFSystem(_Revit.Application, CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING, true);
            Calculation.Calculation.ShowSelectMessage();
            // The values are read dynamically from externalBlock.data and each one is cast to
            // double, so every field used below must be present and numeric.
            dynamic system_data = ((dynamic)JObject.Parse(system.GetSystemJSONData())).externalBlock.data;

            // The prefix forms nested keys such as save[VrfPipingParams][tubesLengthsSum].
            string save_label = "save[VrfPipingParams]";
            // Convert.ToString follows the current culture, so Replace(',', '.') turns a comma
            // decimal separator into a dot. For example, 12,5 becomes 12.5. Whole numbers such as
            // indoorUnitsCount = 4 come out as "4".
            URL.AddQuery(save_label + "[tubesLengthsSum]", Convert.ToString((double)system_data.tubesLengthsSum).Replace(',', '.'));
            URL.AddQuery(save_label + "[farthestCalculatedTubeLength]", Convert.ToString((double)system_data.farthestCalculatedTubeLength).Replace(',', '.'));
            URL.AddQuery(save_label + "[farthestTubeLength]", Convert.ToString((double)system_data.farthestTubeLength).Replace(',', '.'));
            URL.AddQuery(save_label + "[calculatedTubeLengthBetweenRootAndFarthestIndoorUnit]", Convert.ToString((double)system_data.calculatedTubeLengthBetweenRootAndFarthestIndoorUnit).Replace(',', '.'));
            URL.AddQuery(save_label + "[heightDifferenceBetweenIndoorUnits]", Convert.ToString((double)system_data.heightDifferenceBetweenIndoorUnits).Replace(',', '.'));
            URL.AddQuery(save_label + "[heightDifferenceBetweenLowerIndoorUnitAndOutdoorUnit]", Convert.ToString((double)system_data.heightDifferenceBetweenLowerIndoorUnitAndOutdoorUnit).Replace(',', '.'));
            URL.AddQuery(save_label + "[indoorUnitsCount]", Convert.ToString((double)system_data.indoorUnitsCount).Replace(',', '.'));
            // Cooling power goes under its own save group rather than the piping group.
            URL.AddQuery("save[VrfOutdoorUnitRequiredPower][requiredPower]", Convert.ToString((double) system_data.coolingPower).Replace(',', '.'));

            var collector = new FilteredElementCollector(_Revit.Application.ActiveUIDocument.Document)
                .OfClass(typeof(ProjectInfo));

            // This flag stops the common parameters from being added twice if the collector
            // returns more than one ProjectInfo element.
            var isParamsAdded = false;
            foreach (ProjectInfo element in collector)
            {
                var cloudForElement = new CloudElement(element, null);
                try
                {
                    // The common parameters are read only from an element that has the inside
                    // dry-bulb cooling parameter. If no element has it, no VrfCommonParams keys
                    // are added and nothing is thrown.
                    if (!isParamsAdded && cloudForElement.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE)
                            .FindParameterInElement(element) != null)
                    {
                        string params_label = "save[VrfCommonParams]";

                        // Revit stores temperatures in internal units, Kelvin, so each temperature
                        // is converted to Celsius before it is formatted. For example, 299.15
                        // becomes 26.
                        var modeCoolingDryBulbInside = UnitUtils.ConvertFromInternalUnits(cloudForElement.GetParameter(
                            CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE).FindParameterInElement(element).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(params_label + "[modeCoolingDryBulbInside]", modeCoolingDryBulbInside);

                        var modeCoolingWetBulbInside = UnitUtils.ConvertFromInternalUnits(cloudForElement.GetParameter(
                            CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE).FindParameterInElement(element).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(params_label + "[modeCoolingWetBulbInside]", modeCoolingWetBulbInside);

                        var modeCoolingDryBulbOutside = UnitUtils.ConvertFromInternalUnits(cloudForElement.GetParameter(
                            CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE).FindParameterInElement(element).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(params_label + "[modeCoolingDryBulbOutside]", modeCoolingDryBulbOutside);

                        // Humidity is sent as the raw stored double, with no unit conversion.
                        var coolingHumidity = cloudForElement.GetParameter(
                            CloudParameters.HCP_VRF_SYSTEM_COOLING_HUMIDITY).FindParameterInElement(element).AsDouble().ToString().Replace(',', '.');
                        // The string check catches an exact zero, because 0.0 formats as "0". A
                        // value such as 0.5 passes.
                        if (coolingHumidity == "0")
                        {
                            throw new KnownErrorException(KnownErrors.ParameterEqualsZero, "coolingHumidity");
                        }
                        URL.AddQuery(params_label + "[coolingHumidity]", coolingHumidity);

                        var modeHeatingDryBulbInside = UnitUtils.ConvertFromInternalUnits(cloudForElement.GetParameter(
                            CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE).FindParameterInElement(element).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(params_label + "[modeHeatingDryBulbInside]", modeHeatingDryBulbInside);

                        var modeHeatingDryBulbOutside = UnitUtils.ConvertFromInternalUnits(cloudForElement.GetParameter(
                            CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE).FindParameterInElement(element).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(params_label + "[modeHeatingDryBulbOutside]", modeHeatingDryBulbOutside);

                        var modeHeatingWetBulbOutside = UnitUtils.ConvertFromInternalUnits(cloudForElement.GetParameter(
                            CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE).FindParameterInElement(element).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(params_label + "[modeHeatingWetBulbOutside]", modeHeatingWetBulbOutside);


                        var heatingHumidity = cloudForElement.GetParameter(
                            CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY).FindParameterInElement(element).AsDouble().ToString().Replace(',', '.');
                        if (heatingHumidity == "0")
                        {
                            throw new KnownErrorException(KnownErrors.ParameterEqualsZero, "heatingHumidity");
                        }
                        URL.AddQuery(params_label + "[heatingHumidity]", heatingHumidity);

                        // The flag is set only after every common value has been added, so a
                        // failure partway through never marks the parameters as added.
                        isParamsAdded = true;
                    }
                }
                catch
                {
                    // Any exception raised inside the block is reported as CommonVRFParamsNotSet.
                    // This includes a missing parameter that makes FindParameterInElement return
                    // null.
                    throw new KnownErrorException(KnownErrors.CommonVRFParamsNotSet, "");
                }
            }

            return URL;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class Refnet : ServiceWindowCommand
    {
        /// <summary>
        /// Refnet runs no calculation and reads nothing from the model. It only points the window
        /// at the portal with type refnet.
        /// </summary>
        protected override URL URL(URL URL)
        {
            URL.Path = "portal";
            URL.AddQuery("type", "refnet");

            return URL;
        }
    }
}
