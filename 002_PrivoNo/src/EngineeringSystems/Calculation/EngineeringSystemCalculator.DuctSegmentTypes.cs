/*
 * Adds duct segment types to JSON.LineTypes as JObjects whose fields are stored as en-US formatted
 * strings, each with an empty Series array. AddDuctSegmentSeria later appends dimension series to
 * matching types, so a type must be added before its series.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.CodeDom.Compiler;
using System.Globalization;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {
        public void AddDuctSegmentSeria(int DuctSegmentTypeID, DimensionsStructure Dimensions)
        {
            // Every entry with a matching ID gets the series, so duplicate IDs each receive one,
            // and an unknown ID adds nothing without raising an error.
            foreach (dynamic lineType in JSON.LineTypes)
            {
                if (lineType.ID == DuctSegmentTypeID)
                {
                    lineType.Series.Add(GetDimensionsStructure(Dimensions));
                }
            }
        }

        public void AddDuctSegmentType(int DuctSegmentTypeID, string DuctSegmentTypeName, DimensionsType DimensionsType, double Roughness, double ThermalConductivity)
        {
            dynamic USegment = new JObject();
            USegment.ID = Convert.ToString(DuctSegmentTypeID, CultureInfo.GetCultureInfo("en-US"));
            USegment.Name = Convert.ToString(DuctSegmentTypeName, CultureInfo.GetCultureInfo("en-US"));
            // The enum is stored by its numeric value rather than its name; an underlying value of
            // 1 becomes "1".
            USegment.DimensionsType = Convert.ToString(Convert.ToInt32(DimensionsType), CultureInfo.GetCultureInfo("en-US"));
            // en-US formatting keeps '.' as the decimal separator, so 0.0015 is written "0.0015"
            // whatever the machine culture.
            USegment.ThermalConductivity = Convert.ToString(ThermalConductivity, CultureInfo.GetCultureInfo("en-US"));
            USegment.RoughnessCoefficient = Convert.ToString(Roughness, CultureInfo.GetCultureInfo("en-US"));
            USegment.Series = new JArray();
            JSON.LineTypes.Add(USegment);
        }

        /// <summary>
        /// Unlike the other overload, this one omits the ThermalConductivity and
        /// RoughnessCoefficient keys entirely.
        /// </summary>
        public void AddDuctSegmentType(int DuctSegmentTypeID, string DuctSegmentTypeName, DimensionsType DimensionsType)
        {
            dynamic USegment = new JObject();
            USegment.ID = Convert.ToString(DuctSegmentTypeID, CultureInfo.GetCultureInfo("en-US"));
            USegment.Name = Convert.ToString(DuctSegmentTypeName, CultureInfo.GetCultureInfo("en-US")); ;
            USegment.DimensionsType = Convert.ToString(Convert.ToInt32(DimensionsType), CultureInfo.GetCultureInfo("en-US"));
            USegment.Series = new JArray();
            JSON.LineTypes.Add(USegment);
        }
    }
}
