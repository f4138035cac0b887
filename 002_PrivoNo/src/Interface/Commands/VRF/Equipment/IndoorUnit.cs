/*
 * Opens the service portal for indoor units and passes the project's common VRF design conditions
 * as query parameters. URL reads temperatures and humidities from the ProjectInfo element of the
 * active document, through _Revit, which ServiceWindowCommand sets before this call. It converts
 * the temperatures to Celsius and writes each value with a dot as the decimal separator. Missing
 * or zero values stop the command with a known error.
 */
namespace PrivoNo.Interface.Commands.VRF.Equipment
{
    using System;
    using Autodesk.Revit.Attributes;
    using DB;
    using Resources;
    using Library.Exceptions;
    using Parameters;
    using Utils;
    using Library;
    using Autodesk.Revit.DB;

    [Transaction(TransactionMode.Manual)]
    public class IndoorUnit : ServiceWindowCommand
    {        
        protected override URL URL(URL URL)
        {
            URL.Path = "portal";
            URL.AddQuery("type", "indoorUnit");
            // ProjectInfo elements are collected from the active document, and values are taken
            // from the first one that carries the cooling dry-bulb parameter.
            FilteredElementCollector collector = new FilteredElementCollector(_Revit.Application.ActiveUIDocument.Document).OfClass(typeof(ProjectInfo));
            bool isParamsAdded = false;
            
            foreach (ProjectInfo info in collector)
            {
                CloudElement cloudInfo = new CloudElement(info, null);
                try
                {
                    // The dry-bulb check decides whether an element is used at all. If no element
                    // has that parameter, the URL goes out with only the path and type.
                    // isParamsAdded keeps later elements from adding the same keys again.
                    if (isParamsAdded == false && cloudInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE).FindParameterInElement(info) != null)
                    {
                        // Keys take the bracketed form save[VrfCommonParams][name], for example
                        // save[VrfCommonParams][modeCoolingDryBulbInside].
                        string rootvar = "save[VrfCommonParams]";
                        // Internal temperature units are converted to Celsius, and the
                        // culture-dependent text gets a dot, so 24,5 becomes 24.5. A missing
                        // parameter makes AsDouble fail on null, and that failure lands in the
                        // catch.
                        string modeCoolingDryBulbInside = UnitUtils.ConvertFromInternalUnits(cloudInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE).FindParameterInElement(info).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(rootvar + "[modeCoolingDryBulbInside]", modeCoolingDryBulbInside);

                        string modeCoolingWetBulbInside = UnitUtils.ConvertFromInternalUnits(cloudInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE).FindParameterInElement(info).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(rootvar + "[modeCoolingWetBulbInside]", modeCoolingWetBulbInside);

                        string modeCoolingDryBulbOutside = UnitUtils.ConvertFromInternalUnits(cloudInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE).FindParameterInElement(info).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(rootvar + "[modeCoolingDryBulbOutside]", modeCoolingDryBulbOutside);

                        // Humidity is sent as stored, without any unit conversion.
                        string coolingHumidity = cloudInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_COOLING_HUMIDITY).FindParameterInElement(info).AsDouble().ToString().Replace(',', '.');
                        // Only an exact zero gives the text 0, and that value is refused.
                        if (coolingHumidity != "0")
                            URL.AddQuery(rootvar + "[coolingHumidity]", coolingHumidity);
                        else
                            throw new KnownErrorException(KnownErrors.ParameterEqualsZero, "coolingHumidity");
                    
                        string modeHeatingDryBulbInside = UnitUtils.ConvertFromInternalUnits(cloudInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE).FindParameterInElement(info).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(rootvar + "[modeHeatingDryBulbInside]", modeHeatingDryBulbInside);

                        string modeHeatingDryBulbOutside = UnitUtils.ConvertFromInternalUnits(cloudInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE).FindParameterInElement(info).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(rootvar + "[modeHeatingDryBulbOutside]", modeHeatingDryBulbOutside);

                        string modeHeatingWetBulbOutside = UnitUtils.ConvertFromInternalUnits(cloudInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE).FindParameterInElement(info).AsDouble(), UnitTypeId.Celsius).ToString().Replace(',', '.');
                        URL.AddQuery(rootvar + "[modeHeatingWetBulbOutside]", modeHeatingWetBulbOutside);

                        string heatingHumidity = cloudInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY).FindParameterInElement(info).AsDouble().ToString().Replace(',', '.');
                        if (heatingHumidity != "0")
                            URL.AddQuery(rootvar + "[heatingHumidity]", heatingHumidity);
                        else
                            throw new KnownErrorException(KnownErrors.ParameterEqualsZero, "heatingHumidity");

                        isParamsAdded = true;
                    }
                }
                catch
                {
                    // Every exception in the block, the zero-humidity errors included, is rethrown
                    // as CommonVRFParamsNotSet.
                    throw new KnownErrorException(KnownErrors.CommonVRFParamsNotSet, "");
                }
            }

            return URL;
        }
    }
}
