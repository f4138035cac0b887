/*
 * Builds a JSON record for one indoor unit and adds it to the shared JSON.structure under the
 * element's id. The record starts from the calculation JSON stored on the element, adds pipe and
 * height values, and links to its parent by id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using PrivoNo.DB;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {

        /// <summary>
        /// The parentId becomes the "parent-id" field, which is how this unit is linked into the
        /// system tree.
        /// </summary>
        public void AddIndoorUnit(CloudElement cloudElement, double innerTubeLength, int innerTurnsCount, int parentId,double indoorToOutdoorUnitHeightUp, double indoorToOutdoorUnitHeightDown,double commonTubeLenght)
        {
            // Convert
            string key = Convert.ToString(cloudElement.Element.Id, CultureInfo.GetCultureInfo("en-US"));

            // Declaring it dynamic lets assignments like data.key create JSON properties directly.
            dynamic data = new JObject();

            // Fill the JSON with data
            data.key = "indoorUnit";

            // Додаємо рекурсивно дані із розрахунку (встановлено знайдені компонети)
            data.data = JObject.Parse(cloudElement.GetParameter(Parameters.CloudParameters.HCP_EQUIPMENT_CALCULATION_DATA).Value.AsText);

            // The en-US culture keeps a dot as the decimal separator whatever the machine culture
            // is, so 2.5 is written "2.5", not "2,5".
            data.data.innerTubeLength = Convert.ToString(innerTubeLength, CultureInfo.GetCultureInfo("en-US"));
            data.data.innerTurnsCount = Convert.ToString(innerTurnsCount, CultureInfo.GetCultureInfo("en-US"));
            data.data.indoorToOutdoorUnitHeightUp = Convert.ToString(indoorToOutdoorUnitHeightUp, CultureInfo.GetCultureInfo("en-US"));
            data.data.indoorToOutdoorUnitHeightDown = Convert.ToString(indoorToOutdoorUnitHeightDown, CultureInfo.GetCultureInfo("en-US"));
            data.data.name = "";
            // Unlike the other values, this one is stored as a JSON number, not a string.
            data.data.commonTubeLength = commonTubeLenght;

            // Connect id's
            data["parent-id"] = Convert.ToString(parentId, CultureInfo.GetCultureInfo("en-US"));

            JSON.structure.Add(new JProperty(key, data));

        }
    }
}
