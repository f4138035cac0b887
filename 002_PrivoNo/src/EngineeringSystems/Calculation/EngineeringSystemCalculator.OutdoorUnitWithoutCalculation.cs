using Newtonsoft.Json.Linq;
using PrivoNo.DB;
namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {

        /// <summary>
        /// Nothing is calculated; the values are stored as given, without checks.
        /// </summary>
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
            // Dynamic assignment on a JObject creates one property per member name, so these names
            // become the JSON keys.
            dynamic JSONBlockFromCloud0 = new JObject();
            JSONBlockFromCloud0.tubesLengthsSum = tubesLengthsSum;
            JSONBlockFromCloud0.farthestCalculatedTubeLength = farthestCalculatedTubeLength;
            JSONBlockFromCloud0.farthestTubeLength = farthestTubeLength;
            JSONBlockFromCloud0.calculatedTubeLengthBetweenRootAndFarthestIndoorUnit = lengthBetweenRootAndFarthestIndoorUnit;
            // The parameter named heightDifference is stored under the key for the difference
            // between indoor units.
            JSONBlockFromCloud0.heightDifferenceBetweenIndoorUnits = heightDifference;
            JSONBlockFromCloud0.heightDifferenceBetweenLowerIndoorUnitAndOutdoorUnit = heightDifferenceLowerIndoorUnitAndOutdoorUnit;
            JSONBlockFromCloud0.indoorUnitsCount = indoorUnitsCount;
            JSONBlockFromCloud0.coolingPower = coolingPowerSum;
            JSONBlockFromCloud0.heatingPower = heatingPowerSum;

            var newBlock = new JObject();
            newBlock.Add("data", JSONBlockFromCloud0);
            // Assigning by key replaces any earlier "externalBlock", so calling this again keeps
            // only the latest outdoor unit. JSON must already hold an object, or this line throws
            // at run time.
            JSON["externalBlock"] = newBlock;
        }
    }
}
