/*
 * Builds a JSON request for a ventilation calculation on the JSON object inherited from the base
 * calculator. Each Add method builds one JObject for an element and appends it to a collection
 * such as Terminals, Dampers, RegulatingTerminals or CircularBends. Numbers are written as strings
 * in en-US format, so decimals always use a point whatever the machine's culture. The Set methods
 * write top-level fields or change elements already added, so SetDuctAccessorySeria only affects
 * elements whose Add calls ran before it. The Find methods choose a supply or return system type
 * from a list, or throw a known error.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PrivoNo.Library.Exceptions;
using PrivoNo.Utils;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public class VentilationSystemCalculator : EngineeringSystemCalculator
    {
        public VentilationSystemCalculator ()
        {}

        public void AddAirTerminal (int AirTerminalID, double VolumeFlow, double DP)
        {
            dynamic JElement = new JObject();
            // The en-US culture keeps the number text the same on any machine, for example 12.5
            // becomes "12.5" and never "12,5".
            JElement.ID = Convert.ToString (AirTerminalID,CultureInfo.GetCultureInfo ("en-US"));
            JElement.VolumeFlow = Convert.ToString(VolumeFlow, CultureInfo.GetCultureInfo ("en-US"));
            JElement.DP = Convert.ToString(DP, CultureInfo.GetCultureInfo ("en-US"));
            JSON.Terminals.Add (JElement);
        }

        public void AddDuctAccessory(String DuctAccessoryType, String CompanyID, int DuctAccessoryID, double SpecificSmokeproofResistance, bool UseFixedSeria)
        {
            dynamic JElement = new JObject();
            JElement.ValveType = Convert.ToString(DuctAccessoryType,CultureInfo.GetCultureInfo ("en-US"));
            JElement.CID = Convert.ToString(CompanyID, CultureInfo.GetCultureInfo ("en-US"));
            JElement.ID = Convert.ToString(DuctAccessoryID, CultureInfo.GetCultureInfo ("en-US"));
            JElement.SpecificSmokeproofResistance = Convert.ToString (SpecificSmokeproofResistance, CultureInfo.GetCultureInfo ("en-US"));
            // A bool goes through Convert.ToInt32 first, so the field holds "1" for true and "0"
            // for false.
            JElement.UseFixedSeria = Convert.ToString (Convert.ToInt32 (UseFixedSeria));
            JSON.Dampers.Add(JElement);
        }

        public void AddRegulatingTerminal (String ValveType, String CompanyID, int ValveID, double SpecificSmokeproofResistance, double VolumeFlow, bool UseFixedSeria)
        {
            dynamic JElement = new JObject();
            JElement.ValveType = Convert.ToString(ValveType, CultureInfo.GetCultureInfo ("en-US"));
            JElement.CID = Convert.ToString(CompanyID, CultureInfo.GetCultureInfo ("en-US"));
            JElement.ID = Convert.ToString(ValveID, CultureInfo.GetCultureInfo ("en-US"));
            JElement.SpecificSmokeproofResistance = Convert.ToString (SpecificSmokeproofResistance, CultureInfo.GetCultureInfo ("en-US"));
            JElement.VolumeFlow = Convert.ToString(VolumeFlow, CultureInfo.GetCultureInfo ("en-US"));
            JElement.UseFixedSeria = Convert.ToString (Convert.ToInt32 (UseFixedSeria));
            JSON.RegulatingTerminals.Add(JElement);
        }

        public void AddCircularBend (int ID, double RadiusCurvature, double[] X, double[] Y, double[] Z, int[] ConnectedElementID, FlowDirection[] FlowDirection, DimensionsStructure[] Dimensions,  bool FillOutputs, bool UseFixedSeria, int SystemID = 0)
        {
            dynamic JElement = new JObject();
            JElement.ID = Convert.ToString(ID, CultureInfo.GetCultureInfo ("en-US"));
            // KMS is set to "1" for every bend this method adds.
            JElement.KMS = Convert.ToString(1, CultureInfo.GetCultureInfo("en-US"));

            JElement.Ends = new JArray();
            // A bend always has exactly two ends. Index i reads every array argument, so each one
            // needs at least two entries or an IndexOutOfRangeException is thrown.
            for (int i = 0; i < 2; i++)
            {
                dynamic JEnd = new JObject();

                JEnd.X = Convert.ToString(X[i], CultureInfo.GetCultureInfo("en-US"));
                JEnd.Y = Convert.ToString(Y[i], CultureInfo.GetCultureInfo("en-US"));
                JEnd.Z = Convert.ToString(Z[i], CultureInfo.GetCultureInfo("en-US"));
                JEnd.C_ID = Convert.ToString(ConnectedElementID[i], CultureInfo.GetCultureInfo("en-US"));
                // The FlowDirection enum is stored as its integer value, written as a string.
                JEnd.Dir = Convert.ToString(Convert.ToInt32(FlowDirection[i]), CultureInfo.GetCultureInfo("en-US"));
                // GetDimensionsStructure comes from the base class and builds the nested
                // Dimensions value for this end.
                JEnd.Dimensions = GetDimensionsStructure(Dimensions[i]);
                // Each end gets the same FillOutputs flag, as "1" or "0".
                JEnd.FillOutputs = Convert.ToString(Convert.ToInt32(FillOutputs), CultureInfo.GetCultureInfo("en-US"));

                JElement.Ends.Add(JEnd);
            }
            // Here UseFixedSeria is stored as a JSON boolean, not as the "1"/"0" string that the
            // other Add methods write.
            JElement.UseFixedSeria = UseFixedSeria;
            // With the default SystemID of 0, no SystemId field is written.
            if(SystemID != 0)
                JElement.SystemId = Convert.ToString(SystemID, CultureInfo.GetCultureInfo ("en-US"));
            JSON.CircularBends.Add(JElement);
            // The bend's ID is recorded in the base class's LastCreatedElementId after the bend is
            // appended.
            LastCreatedElementId = ID;
        }

        public bool IsReturnSystem (DuctSystemType SystemType)
        {
            return (SystemType == DuctSystemType.RETURN_AIR || SystemType == DuctSystemType.RETURN_AIR_FLUE);
        }

        public bool IsSupplySystem (DuctSystemType SystemType)
        {
            return (SystemType == DuctSystemType.SUPPLY_AIR || SystemType == DuctSystemType.SUPPLY_AIR_FLUE);
        }

        /// <summary>
        /// Returns the first return type in list order. For example, [SUPPLY_AIR, RETURN_AIR_FLUE]
        /// gives RETURN_AIR_FLUE. If the list is empty or has no return type, it throws, and the
        /// message lists the available types joined by ", ".
        /// </summary>
        public DuctSystemType FindReturnSystem (List<DuctSystemType> SystemTypes)
        {
            foreach (DuctSystemType type in SystemTypes)
            {
                if (IsReturnSystem (type)) return type;
            }
            throw new KnownErrorException (string.Format(Resources.KnownErrors.NoReturnSystemAmongAvailableSystemTypes, SystemTypes.Select (t => t.ToString ()).ToList ().ConvertToString (", ")), "");
        }

        /// <summary>
        /// Works like FindReturnSystem, but looks for SUPPLY_AIR or SUPPLY_AIR_FLUE.
        /// </summary>
        public DuctSystemType FindSupplySystem (List<DuctSystemType> SystemTypes)
        {
            foreach (DuctSystemType type in SystemTypes)
            {
                if (IsSupplySystem (type)) return type;
            }
            throw new KnownErrorException (string.Format(Resources.KnownErrors.NoSupplySystemAmongAvailableSystemTypes, SystemTypes.Select (t => t.ToString ()).ToList ().ConvertToString (", ")), "");
        }

        public void SetAirTemp(double AirTemp)
        {
            JSON.AirTemp = Convert.ToString(AirTemp, CultureInfo.GetCultureInfo("en-US"));
        }

        /// <summary>
        /// Searches both regulating terminals and dampers, and sets SeriaName on every entry whose
        /// ID matches. If nothing matches, nothing changes.
        /// </summary>
        public void SetDuctAccessorySeria(int ValveID, String SeriaName)
        {
            foreach (var element in JSON.RegulatingTerminals)
            {
                if (element.ID == ValveID)
                    element.SeriaName = SeriaName;
            }
            foreach (var element in JSON.Dampers)
            {
                if (element.ID == ValveID)
                    element.SeriaName = SeriaName;
            }
        }

        public void SetDuctSystemType(DuctSystemType DuctSystemType)
        {
            // The enum is written as its integer value, for example "3", and not as its name.
            JSON.DuctSystemType = Convert.ToString((int)DuctSystemType);
        }

        public void SetFireVentilationSystemParametersCalculationId (string id)
        {
            JSON.FireVentilationSystemParametersCalculationId = id;
        }
    }
}
