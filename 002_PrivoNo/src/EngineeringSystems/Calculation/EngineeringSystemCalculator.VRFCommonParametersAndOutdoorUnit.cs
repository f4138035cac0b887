/*
 * Builds two sections of a shared JSON payload for a VRF system calculation. One section holds the
 * cooling and heating design conditions (dry-bulb, wet-bulb and humidity); the other describes the
 * outdoor unit through its stored calculation data plus piping lengths, height differences, indoor
 * unit count and summed powers. Each method writes into the class's JSON object under its own
 * fixed key, so neither depends on the other having run.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrivoNo.DB;
using PrivoNo.Parameters;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {

        /// <summary>
        /// Arguments are positional and the wet-bulb inside value comes second, before the dry-bulb
        /// outside value; callers must follow this order, not the key order below.
        /// </summary>
        public void AddVRFCommonParameters(double modeCoolingDryIn, double modeCoolingWetIn, double modeCoolingDryOut,
            double modeCoolingHumidity, double modeHeatingDryInside, double modeHeatingDryOutside,
            double modeHeatingWetOutside,
            double modeheatingHumidity)
        {
            dynamic commonParams = new JObject();

            commonParams.modeCoolingDryBulbInside = modeCoolingDryIn;
            commonParams.modeCoolingDryBulbOutside = modeCoolingDryOut;
            commonParams.modeCoolingWetBulbInside = modeCoolingWetIn;
            commonParams.coolingHumidity = modeCoolingHumidity;

            commonParams.modeHeatingDryBulbInside = modeHeatingDryInside;
            commonParams.modeHeatingDryBulbOutside = modeHeatingDryOutside;
            commonParams.modeHeatingWetBulbOutside = modeHeatingWetOutside;
            commonParams.heatingHumidity = modeheatingHumidity;

            JSON["commonParams"] = commonParams;
        }

        public void AddOutdoorUnit(
            CloudElement cloudElement,
            double tubesLengthsSum,
            double farthestCalculatedTubeLength,
            double farthestTubeLength,
            double lengthBetweenRootAndFarthestIndoorUnit,
            double heightDifference,
            double heightDifferenceLowerIndoorUnitAndOutdoorUnit,
            int indoorUnitsCount,
            double coolingPowerSum,
            double heatingPowerSum)
        {
            dynamic data = new JObject();

            // The element's stored calculation text is parsed as it is, so text that is not a JSON
            // object makes JObject.Parse throw.
            data.calculationData = JObject.Parse(cloudElement
                .GetParameter(CloudParameters.HCP_EQUIPMENT_CALCULATION_DATA)
                .Value.AsText
            );

            data.tubesLengthsSum = tubesLengthsSum;
            data.farthestCalculatedTubeLength = farthestCalculatedTubeLength;
            data.farthestTubeLength = farthestTubeLength;
            data.calculatedTubeLengthBetweenRootAndFarthestIndoorUnit = lengthBetweenRootAndFarthestIndoorUnit;
            data.heightDifferenceBetweenIndoorUnits = heightDifference;
            data.heightDifferenceBetweenLowerIndoorUnitAndOutdoorUnit = heightDifferenceLowerIndoorUnitAndOutdoorUnit;
            data.indoorUnitsCount = indoorUnitsCount;
            data.coolingPower = coolingPowerSum;
            data.heatingPower = heatingPowerSum;

            // The payload is wrapped one level deeper, as externalBlock.data, unlike commonParams.
            JSON["externalBlock"] = new JObject { { "data", data } };
        }
    }
}
