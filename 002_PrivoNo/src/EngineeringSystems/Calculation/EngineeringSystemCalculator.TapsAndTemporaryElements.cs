/*
 * Builds entries for a JSON calculation model: taps that link two duct segments go into JSON.Taps,
 * and temporary elements with a pressure drop go into JSON.AdditionalElements. Numbers are stored
 * as en-US strings, so 0.1 is written "0.1" on any machine locale. Each call records its ID in
 * LastCreatedElementId, overwriting the previous one.
 */
using System;
using System.Globalization;

using Newtonsoft.Json.Linq;

namespace PrivoNo.EngineeringSystems.Calculation {
    public partial class EngineeringSystemCalculator {

        public void AddTap(int ID, DimensionsStructure Dimensions, int TappedDuctSegmentID, int TapOwnerDuctSegmentID, bool UseFixedSeria) {
            dynamic tap = new JObject();

            tap.ID = Convert.ToString(ID, CultureInfo.GetCultureInfo("en-US"));
            // Every tap gets the same KMS of 0.1; the caller cannot change it.
            tap.KMS = Convert.ToString(0.1, CultureInfo.GetCultureInfo("en-US"));

            tap.TappedDuctSegmentID = Convert.ToString(TappedDuctSegmentID, CultureInfo.GetCultureInfo("en-US"));
            tap.TapOwnerDuctSegmentID = Convert.ToString(TapOwnerDuctSegmentID, CultureInfo.GetCultureInfo("en-US"));

            tap.Dimensions = GetDimensionsStructure(Dimensions);

            tap.UseFixedSeria = UseFixedSeria;

            JSON.Taps.Add(tap);
            LastCreatedElementId = ID;
        }

        public void AddTemporaryElement(int ID, double DP = 0, int SystemID = 0) {
            dynamic temporaryElement = new JObject();

            temporaryElement.ID = Convert.ToString(ID, CultureInfo.GetCultureInfo("en-US"));
            temporaryElement.DP = Convert.ToString(DP, CultureInfo.GetCultureInfo("en-US"));
            temporaryElement.Outputs = new JArray();
            // A SystemID of zero leaves the SystemId key out entirely instead of writing "0".
            if (SystemID != 0)
                temporaryElement.SystemId = Convert.ToString(SystemID, CultureInfo.GetCultureInfo("en-US"));

            JSON.AdditionalElements.Add(temporaryElement);
            LastCreatedElementId = ID;
        }
    }
}
