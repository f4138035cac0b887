/*
 * Builds the calculator's JSON input by adding ducts to JSON.Lines and size series to matching
 * entries in JSON.LineTypes. Numbers are written as strings with en-US formatting, so decimals
 * always use a period.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Newtonsoft.Json.Linq;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {
        public void AddDuct(int DuctID, int DuctTypeID, int MainEnd1, int MainEnd2, double Length, bool UseFixedSeria, DimensionsStructure Dimensions, bool flexPipe, int SystemID = 0)
        {
			dynamic Element = new JObject { };
			Element.ID = Convert.ToString(DuctID, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
			Element.TypeID = Convert.ToString(DuctTypeID, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
			Element.MainEnd1 = Convert.ToString(MainEnd1, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
			Element.MainEnd2 = Convert.ToString(MainEnd2, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
			// A length of 1.5 becomes "1.5" even on a machine whose culture writes "1,5".
			Element.Length = Convert.ToString(Length, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
			// The flag is turned into an int first, so true is written as "1" and false as "0".
			Element.UseFixedSeria = Convert.ToString(Convert.ToInt32(UseFixedSeria), System.Globalization.CultureInfo.GetCultureInfo("en-US"));
			Element.Dimensions = GetDimensionsStructure(Dimensions);
			Element.Outputs = new JArray { };
			// Unlike the other fields, this is stored as a JSON boolean, not a string.
			Element.flexPipe = flexPipe;
			// A SystemID of 0 leaves SystemId out of the element entirely.
			if (SystemID != 0)
			{
				Element.SystemId = Convert.ToString(SystemID, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
			}
			JSON.Lines.Add(Element);
			LastCreatedElementId = DuctID;
		}
        
        public void AddDuctSegmentSeries(string SegmentName, int DuctSegmentTypeID, Dictionary<DimensionsStructure, Dictionary<string, DoubleConstraint>> Dimensions, double Roughness, double ThermalConductivity)
        {
                // There is no break, so every line type with a matching ID gets its own copy of
                // the series. If none matches, nothing is added.
                foreach (var LineType in JSON.LineTypes)
                if (LineType.ID == DuctSegmentTypeID)
                {
                    JObject Series = new JObject{
						{ "SegmentName", SegmentName },
						{ "RoughnessCoefficient", Convert.ToString(Roughness, System.Globalization.CultureInfo.GetCultureInfo("en-US")) },
                        { "ThermalConductivity", Convert.ToString(ThermalConductivity, System.Globalization.CultureInfo.GetCultureInfo("en-US")) }
                    };
                    
					JArray DimensionsStructures = new JArray { };
					// Adds one size entry per dictionary key, in the dictionary's enumeration
					// order.
					foreach (KeyValuePair<DimensionsStructure, Dictionary<string, DoubleConstraint>> Dimension in Dimensions)
					{
						DimensionsStructures.Add(GetDimensionsStructure(Dimension.Key, Dimension.Value));
					}
					Series.Add("Sizes", DimensionsStructures);
					LineType.Series.Add(Series);
                }
        }
    }
}
