/*
 * Turns one duct segment's geometry and connections into a JSON object, appends it to JSON.Lines
 * and stores the duct's ID in LastCreatedElementId.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {



        public void AddDuctVent(int DuctID, int DuctTypeID, int MainEnd1, int MainEnd2, double Length, double HydraulicDiameter,
            double TopElevation, double BottomElevation,
           bool UseFixedSeria, DimensionsStructure Dimensions, int SystemID = 0)
        {
            dynamic jo = new JObject();

            jo.ID = Convert.ToString(DuctID, CultureInfo.GetCultureInfo("en-US"));
            jo.TypeID = Convert.ToString(DuctTypeID, CultureInfo.GetCultureInfo("en-US"));

            jo.MainEnd1 = Convert.ToString(MainEnd1, CultureInfo.GetCultureInfo("en-US"));
            jo.MainEnd2 = Convert.ToString(MainEnd2, CultureInfo.GetCultureInfo("en-US"));

            // Formatting with the en-US culture writes a period as the decimal separator, so 2.5
            // becomes "2.5" whatever the current thread culture is.
            jo.Length = Convert.ToString(Length, CultureInfo.GetCultureInfo("en-US"));
            jo.HydraulicDiameter = Convert.ToString(HydraulicDiameter, CultureInfo.GetCultureInfo("en-US"));

            jo.TopElevation = Convert.ToString(TopElevation, CultureInfo.GetCultureInfo("en-US"));
            jo.BottomElevation = Convert.ToString(BottomElevation, CultureInfo.GetCultureInfo("en-US"));

            // The flag goes through Convert.ToInt32 first, so true is stored as "1" and false as
            // "0".
            jo.UseFixedSeria = Convert.ToString(Convert.ToInt32(UseFixedSeria), CultureInfo.GetCultureInfo("en-US"));

            jo.Dimensions = this.GetDimensionsStructure(Dimensions);

            // Outputs starts as an empty array.
            jo.Outputs = new JArray();
                       
            // A SystemID of 0, the default, leaves the SystemId key out of the object entirely.
            if (SystemID != 0)
                jo.SystemId = Convert.ToString(SystemID, CultureInfo.GetCultureInfo("en-US"));
                      
            JSON.Lines.Add(jo);

            // Set only after the object has been added to JSON.Lines.
            LastCreatedElementId = DuctID;
        }




    }
}
