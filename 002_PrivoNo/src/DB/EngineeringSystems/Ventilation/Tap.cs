/*
 * Applies a duct calculation result to a tap. Unless the size is fixed, it first rebuilds the tap
 * in the cloud document from the result's IDs and carries the old insulation over. It then writes
 * temperature, pressure loss and end pressure to whichever tap results.
 */
using PrivoNo.Parameters;
using PrivoNo.EngineeringSystems;
using Autodesk.Revit.DB;
using PrivoNo.Resources;
using PrivoNo.DB.EngineeringSystems;
using PrivoNo.Interface;


namespace PrivoNo.DB.EngineeringSystems.Ventilation
{
    public class Tap : EngineeringSystemElement
    {
        public Tap(Element element, EngineeringSystem engineeringSystem) : base(element, engineeringSystem)
        {
        }

        public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
        {
            var tap = this;
            // When the size is not fixed, the tap is recreated between the tapped and owner duct
            // segments named in the result.
            if (!isFixedSize)
            {
                // Insulation is read before recreation so it can be reattached to the new
                // element's id.
                var insulation = this.GetInsulation();
                Element newTap;
                try
                {
                    CloudDocument cloudDocument = this._EngineeringSystem.CloudDocument;
                    int id = (int)result.ID;
                    int tappedSegmentId = (int)result.TappedDuctSegmentID;
                    int tapOwnerId = (int)result.TapOwnerDuctSegmentID;
                    newTap = cloudDocument.RecreateTap(id, tappedSegmentId, tapOwnerId);
                    this._EngineeringSystem.CloudDocument.RecreateInsulation(insulation, newTap.Id);
                }
                catch
                {
                    // Any failure adds a warning carrying the result ID and returns this tap,
                    // skipping every parameter write.
                    this._EngineeringSystem.Warnings.Add(string.Format(Warnings.CannotRecreateTap, result.ID));
                    return tap;
                }
                tap = new Tap(newTap, this._EngineeringSystem);
            }
            // The values go to the new Tap after recreation, otherwise to this one.
            DictCloudParameter temperatureParameter = tap.GetParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE);
            temperatureParameter.Set((double)result.Temp, UnitTypeId.Celsius);
            DictCloudParameter calculatedPressureParameter = tap.GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS);
            calculatedPressureParameter.Set((double)result.PressureDrop, UnitTypeId.Pascals);
            DictCloudParameter pressureEndParameter = tap.GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT);
            pressureEndParameter.Set((double)result.PressureEnd, UnitTypeId.Pascals);
            return tap;
        }
    }
}
