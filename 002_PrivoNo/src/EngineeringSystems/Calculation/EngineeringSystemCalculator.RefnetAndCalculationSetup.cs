/*
 * Builds the JSON model that a calculation receives. Each AddRefnet call adds one node under
 * JSON.structure, keyed by its element id. The setters write calculation settings as en-US
 * strings, and GetSystemData runs HandleConnections before serializing the whole model. Several
 * setup methods have empty bodies, so calling them changes nothing.
 */
using System;
using System.Security.Claims;
using System.IO.Compression;

using System.Windows;
using Microsoft.Win32;


namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {

        public void AddRefnet(int currentElementId, double summaryLenght, int innerTurnsCount, int firstChildId, int secondChildId, bool isRoot, int parentId)
        {
            // The id is formatted with en-US culture and becomes the property name of this node in
            // JSON.structure.
            var currentElementIdStr = Convert.ToString(currentElementId, System.Globalization.CultureInfo.GetCultureInfo("en-US"));

            // Создание JObject для структуры
            dynamic structure = new Newtonsoft.Json.Linq.JObject();
            structure.key = "tr";
            structure.data = new Newtonsoft.Json.Linq.JObject();
            // Numbers are stored as en-US strings, so a length of 12.5 is written as "12.5" even
            // under a comma-decimal culture.
            structure.data.innerTubeLength = Convert.ToString(summaryLenght, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            structure.data.innerTurnsCount = Convert.ToString(innerTurnsCount, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            structure.data.name = "";
            structure.data.calculated = 1;
            // Hyphenated keys cannot be set through dynamic member syntax, so the indexer is used
            // here and for parent-id.
            structure["first-child-id"] = Convert.ToString(firstChildId, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            structure["second-child-id"] = Convert.ToString(secondChildId, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            structure.root = isRoot;
            structure["parent-id"] = Convert.ToString(parentId, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            // нарочно в кавычках тут
            JSON.structure.Add(new Newtonsoft.Json.Linq.JProperty(currentElementIdStr, structure));
        }

        public virtual string GetSystemData()
        {
            // HandleConnections runs first, so whatever it does to the model happens before the
            // text is produced.
            HandleConnections();

            // Formatting.None yields compact single-line JSON.
            return JSON.ToString(Newtonsoft.Json.Formatting.None);
        }

        public bool CalculatingDimensionsRequired(CalculationType CalcType)
        {
            // True only for these three dimension-calculating types; every other CalculationType
            // value gives false.
            return CalcType == CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING ||
                CalcType == CalculationType.CALCULATE_DIMENSIONS ||
                CalcType == CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING_SINGLE_OPENED_VALVE;
        }

        public void Init()
        {
        }

        public virtual void PrepareGlobalSettings()
        {
        }

        public void ReadDebugSettings()
        {
        }

        public void RewriteLogFile()
        {
        }

        public void SetCalculationType(CalculationType CalcType)
        {
            // The enum is stored as its integer value in text, so a member with value 3 becomes
            // "3".
            JSON.CalculationType = Convert.ToString(Convert.ToInt32(CalcType));
        }

        public void SetDebugSettings(bool Logging)
        {
        }

        public void SetDefaultHeatTransferCoef()
        {
            JSON.ExternalHeatTransferCoef = Convert.ToString(8.7, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
        }

        public void SetExternalFluidTemp(double ExternalFluidTemp)
        {
            JSON.ExternalTemp = Convert.ToString(ExternalFluidTemp, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
        }
    }
}
