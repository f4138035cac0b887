/*
 * Sets up an empty output document for an engineering system calculation before any elements are
 * added. Each element category gets its own empty JSON array under a fixed property name. A few
 * entries are objects instead, for keyed or single-valued data. The index dictionaries also start
 * empty, so later code can add to them without null checks.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Newtonsoft.Json.Linq;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {
        private Dictionary<int, int> _InsulationsIndexes = new Dictionary<int, int>();

        /// <summary>
        /// Each key maps to a list of ints, and the dictionary is public so other code can read and
        /// fill it.
        /// </summary>
        public Dictionary<int, List<int>> IDWithOutputElement = new Dictionary<int, List<int>>();

        public Dictionary<int, int> RefnetsIndexes = new Dictionary<int, int>();

        public EngineeringSystemCalculator()
        {
            // A new JObject is made for every instance, so two calculators never share output.
            JSON = new JObject();
            JSON.Caps = new JArray();
            JSON.CircularBends = new JArray();
            JSON.Lines = new JArray();
            JSON.LineTypes = new JArray();
            JSON.Insulations = new JArray();
            JSON.Reductions = new JArray();
            JSON.Flanges = new JArray();
            JSON.UnionFittings = new JArray();
            // Source and MassFlow are objects, not arrays, so each holds named values rather than
            // a list.
            JSON.Source = new JObject();
            JSON.MassFlow = new JObject();
            JSON.Taps = new JArray();
            JSON.UnknownSimpleAccessory = new JArray();
            JSON.AdditionalElements = new JArray();
            JSON.T_Branches = new JArray();
            JSON.X_Branches = new JArray();

            JSON.Terminals = new JArray();
            JSON.RegulatingTerminals = new JArray();
            JSON.Dampers = new JArray();
            JSON.TerminalHeatExchangers = new JArray();
            JSON.RegulatingTerminalHeatExchangers = new JArray();
            JSON.Valves = new JArray();
            JSON.IndoorUnits = new JArray();
            JSON.Refnets = new JArray();

            // ElementsInsulations is an object, so its entries are reached by property name.
            JSON.ElementsInsulations = new JObject();

            // These value tables start empty.
            JSON.TemperatureValues = new JArray();
            JSON.DensityValues = new JArray();
            JSON.ViscosityValues = new JArray();
        }
    }
}
