/*
 * Stores outdoor-unit piping and power figures as JSON: the values go into a "data" object, which
 * is wrapped and set as the "externalBlock" entry of JSON.
 */
using Newtonsoft.Json.Linq;
using PrivoNo.DB;
namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {

        public void AddOutdoorUnitWithoutCalculation(
            CloudElement cloudElement,
            double tubesLengthsSum,
            double farthestCalculatedTubeLength,
            double farthestTubeLength,
            double lengthBetweenRootAndFarthestIndoorUnit,
            double heightDifference,
            double heightDifferenceLowerIndoorUnitAndOutdoorUnit,
            int indoorUnitsCount,
            double coolingPowerSum,
            double heatingPowerSum
            )
        {
            // Declared dynamic so each property assignment below adds a JSON key of that name to
            // the JObject.
            dynamic data = new JObject();
            data.tubesLengthsSum = tubesLengthsSum;
            data.farthestCalculatedTubeLength = farthestCalculatedTubeLength;
            data.farthestTubeLength = farthestTubeLength;
            // Several keys differ from their parameter names, so anything reading the block must
            // use these key names.
            data.calculatedTubeLengthBetweenRootAndFarthestIndoorUnit = lengthBetweenRootAndFarthestIndoorUnit;
            data.heightDifferenceBetweenIndoorUnits = heightDifference;
            data.heightDifferenceBetweenLowerIndoorUnitAndOutdoorUnit = heightDifferenceLowerIndoorUnitAndOutdoorUnit;
            data.indoorUnitsCount = indoorUnitsCount;
            data.coolingPower = coolingPowerSum;
            data.heatingPower = heatingPowerSum;

            var newBlock = new JObject();
            newBlock.Add("data", data);
            // Indexer assignment replaces any earlier "externalBlock", so repeated calls keep only
            // the latest values.
            JSON["externalBlock"] = newBlock;
        }
    }
}
