/*
 * Lets the user pick a supply and an exhaust duct system for a smoke-removal calculation, then
 * writes that calculation's results onto them. Each Select method picks a system of the expected
 * type, stores its element id in a public field, and reads any calculation id already stored on
 * that system. SetParamsToSystems writes to those stored ids, so it must run after the selections.
 * Inside one transaction, it parses each non-empty JSON result and attaches every entry as a
 * parameter, together with the shared calculation id.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using DuctSystemType = Autodesk.Revit.DB.Mechanical.DuctSystemType;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using PrivoNo.DB;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.Settings;

namespace PrivoNo.EngineeringSystems
{
    public class FireVentilationSystemParametersCalculation
    {
        /// <summary>
        /// Stays InvalidElementId until a supply system has been picked.
        /// </summary>
        public ElementId SelectedSupplySystemId = ElementId.InvalidElementId;
        /// <summary>
        /// Empty when the picked system holds no calculation id or reading it failed.
        /// </summary>
        public string SupplySystemCalcId = "";
        public ElementId SelectedExhaustSystemId = ElementId.InvalidElementId;
        public string ExhaustSystemCalcId = "";

        /// <summary>
        /// Callers pass their own field as the out argument, so it is reset to invalid before
        /// picking. A pick of the wrong duct type then throws a known error naming both types and
        /// leaves no stale id.
        /// </summary>
        protected void GetSystemId(DuctSystemType expectedSystemType, out ElementId selectedSystemId)
        {
            selectedSystemId = ElementId.InvalidElementId;

            // The system is picked through a VentilationSystem set up for dimension calculation
            // without balancing.
            VentilationSystem selectedSystem = new VentilationSystem(RuntimeSettings.Current.UIApp,
            CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING, true);
            selectedSystem.GetSystemsByPicking();
            if (selectedSystem.RevitDuctSystemType != expectedSystemType)
            { throw new KnownErrorException(string.Format(KnownErrors.SystemWithWrongTypeSelected, expectedSystemType, selectedSystem.RevitDuctSystemType), ""); }
            selectedSystemId = selectedSystem.SystemTree.MEPSystem.Id;
        }

        /// <summary>
        /// Any exception while reading the parameter is swallowed, leaving the calculation id
        /// empty.
        /// </summary>
        protected void GetCalcId(ElementId selectedSystemId, out string selectedSystemCalcId)
        {
            selectedSystemCalcId = "";

            CloudElement SelectedSystem = new CloudElement(RuntimeSettings.Current.UIApp.ActiveUIDocument.Document.GetElement(selectedSystemId));
            try
            {
                selectedSystemCalcId = SelectedSystem.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID).Value.AsText;
            }
            catch { }
        }
        public void SelectSupplySystem()
        {
            GetSystemId(DuctSystemType.SupplyAir, out SelectedSupplySystemId);
            GetCalcId(SelectedSupplySystemId, out SupplySystemCalcId);
        }
        public void SelectExhaustSystem()
        {
            // Exhaust accepts ExhaustAir first and falls back to ReturnAir; the fallback asks the
            // user to pick again. A cancelled pick or a failure other than a known error is
            // passed on.
            try
            {
                GetSystemId(DuctSystemType.ExhaustAir, out SelectedExhaustSystemId);
            }
            catch (KnownErrorException)
            {
                GetSystemId(DuctSystemType.ReturnAir, out SelectedExhaustSystemId);
            }
            GetCalcId(SelectedExhaustSystemId, out ExhaustSystemCalcId);
        }

        /// <summary>
        /// Each property value of result must hold a code and a value. For example,
        /// {"a":{"code":"X","value":"1"}} attaches parameter X with text 1; the property names
        /// themselves are not used.
        /// </summary>
        protected void SetParamsToSystem(string result, ElementId systemId, string calcId)
        {   
            JObject json = JObject.Parse(result);

            Element selectedSystem = RuntimeSettings.Current.UIApp.ActiveUIDocument.Document.GetElement(systemId);

            // The calculation id is attached before the results, using the shared parameter object
            // from the dictionary.
            DictCloudParameter calcIdParameter = CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID];
            calcIdParameter.Set(calcId);
            calcIdParameter.AttachToElement(selectedSystem);

            foreach (KeyValuePair<string, JToken> keyValuePair in json)
            {
                // An entry missing code or value makes ToString throw, so that result is not
                // written.
                CloudParameterUtils.AttachParameter(
                    CloudParametersDictionary.GetCloudParameterEnumByString(keyValuePair.Value["code"].ToString()),
                    keyValuePair.Value["value"].ToString(),
                    selectedSystem);
            }
        }

        /// <summary>
        /// An empty result string skips that system, so one side can be written alone. Any
        /// exception before Commit leaves the transaction uncommitted, and disposing it rolls the
        /// changes back.
        /// </summary>
        public void SetParamsToSystems(string calcId, string resultSupply, string resultExhaust)
        {
            using (Transaction transaction = new Transaction(RuntimeSettings.Current.UIApp.ActiveUIDocument.Document, "Setting smoke removal calculation result."))
            {
                transaction.Start();
                if (resultSupply != "")
                {
                    SetParamsToSystem(resultSupply, SelectedSupplySystemId, calcId);
                }
                if (resultExhaust != "")
                {
                    SetParamsToSystem(resultExhaust, SelectedExhaustSystemId, calcId);
                }
                transaction.Commit();
            }
        }
    }
}
