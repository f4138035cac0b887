/*
 * Computes path lengths to the farthest indoor units of a VRF piping scheme and holds the scheme's
 * calculation state as a JSON object. Each distance method walks a list of per-unit traversal
 * data; the refnet variants temporarily add a refnet branch's length, turn count and refnet count
 * to every unit, read the result, then remove them again. GetSystemData serializes the accumulated
 * JSON.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace PrivoNo.EngineeringSystems.Calculation
{
    /// <summary>
    /// Класс который привязан к схеме системы кондиционирования (VRF)
    /// Работает с моделью конструкции системы и со связями внутри этой схемы
    /// </summary>
    public class VRFSystemCalculator : EngineeringSystemCalculator
    {       

        public VRFSystemCalculator()
        {
            // Starts a fresh JSON tree with the calculated flag cleared and empty structure,
            // commonParams and externalBlock sections.
            JSON = new JObject();


            JSON.pipingSystemIsCalculated = false;

            JSON.structure = new JObject();
            JSON.commonParams = new JObject();
            JSON.externalBlock = new JObject();

        }



        /// <summary>
        /// Расстояние до самого удаленного потребителя
        /// </summary>
        /// <param name="unitData"></param>
        /// <param name="refnetData"></param>
        /// <returns></returns>
        public double CalcFarthestDistance(List<TraverseData> unitData, TraverseData refnetData)
        {
            double distance = 0;

            foreach (var unit in unitData)
            {
                // Temporarily folds the refnet's totals into the unit so GetDistance includes the
                // shared branch.
                unit.AddValues(
                    refnetData.summaryLenght,
                    refnetData.innerTurnsCount,
                    refnetData.refnetsCount
                );

                // The first unit with a non-zero distance seeds the maximum; an empty list returns
                // 0.
                if (distance == 0)
                    distance = unit.GetDistance;

                if (unit.GetDistance > distance)
                    distance = unit.GetDistance;

                // Undoes the AddValues above so the unit's data is unchanged for later calls;
                // skipping it would count the refnet twice next time.
                unit.SubstractValues(
                    refnetData.summaryLenght,
                    refnetData.innerTurnsCount,
                    refnetData.refnetsCount
                );

            }

            return distance;
        }

        /// <summary>
        /// Расстояние до самого удаленного потребителя
        /// </summary>
        /// <param name="unitData"></param>
        /// <returns></returns>
        public double CalcFarthestDistance(List<TraverseData> unitData)
        {
            double distance = 0;

            foreach (var unit in unitData)
            {
                if (distance == 0)
                    distance = unit.GetDistance;

                if (unit.GetDistance > distance)
                    distance = unit.GetDistance;
            }

            return distance;
        }

        /// <summary>
        /// Returns the summed length of the unit with the largest GetDistance, not that distance.
        /// Example: after adding the refnet, unit A has length 20 and distance 26, and B has 22 and
        /// 25, so the result is 20.
        /// </summary>
        public double GetFarthestDistance(List<TraverseData> unitData, TraverseData refnetData)
        {
            double distance = 0;
            double farthest = 0;

            foreach (var unit in unitData)
            {
                unit.AddValues(
                    refnetData.summaryLenght,
                    refnetData.innerTurnsCount,
                    refnetData.refnetsCount
                );

                if (distance == 0)
                    (distance, farthest) = (unit.summaryLenght, unit.GetDistance);

                if (unit.GetDistance > farthest)
                    (distance, farthest) = (unit.summaryLenght, unit.GetDistance);

                unit.SubstractValues(
                    refnetData.summaryLenght,
                    refnetData.innerTurnsCount,
                    refnetData.refnetsCount
                );

            }

            return distance;

        }

        public override void PrepareGlobalSettings() { }
        public override void SetSystemName(string systemName) { }
        /// <summary>
        /// Compact output with no indentation or line breaks.
        /// </summary>
        public override string GetSystemData()
        {
            return JSON.ToString(Formatting.None);
        }
    }
}
