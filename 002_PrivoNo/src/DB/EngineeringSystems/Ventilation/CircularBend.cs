/*
 * Applies a calculation result to a round duct elbow in the Revit model. When the size is not
 * fixed, the elbow is rebuilt from the result's two connected duct ids and their middle-point
 * arrays, and its old insulation is carried over. The pressure and temperature values are then
 * written to whichever element is current and returned.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using PrivoNo.EngineeringSystems;
using PrivoNo.Interface;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.Utils;

namespace PrivoNo.DB.EngineeringSystems.Ventilation
{
    public class CircularBend : EngineeringSystemElement
    {
        public CircularBend(Element element, EngineeringSystem engineeringSystem) : base(element, engineeringSystem)
        {           
        }

        public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
        {
            // Starts as this wrapper, so a fixed-size elbow gets its results written in place.
            var element = this;

            if (!isFixedSize)
            {
                // Read before rebuilding so it can be reapplied to the new element's id.
                var oldInsulation = GetInsulation();

                Element newElement;

                try
                {
                    newElement = _EngineeringSystem.CloudDocument.RecreateCircularBend(
                        (int)result.ID,
                        (int)result.ID_1_Duct,
                        DynamicTypeUtils.ReadArray(result.ID_1_Middle),
                        (int)result.ID_2_Duct,
                        DynamicTypeUtils.ReadArray(result.ID_2_Middle));

                    _EngineeringSystem.CloudDocument.RecreateInsulation(
                        oldInsulation, newElement.Id);
                }
                catch
                {
                    // Any failure adds a warning and returns the original wrapper without writing
                    // results.
                    _EngineeringSystem.Warnings.Add(string.Format(Warnings.CannotRecreateElbow, result.ID));

                    return this;
                }

                element = new CircularBend(newElement, _EngineeringSystem);
            }

            // Pressures are set in pascals and temperature in Celsius.
            element.GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).Set(
                (double)result.PressureDrop, UnitTypeId.Pascals);

            element.GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT).Set(
                (double)result.PressureEnd, UnitTypeId.Pascals);

            element.GetParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE).Set(
                (double)result.Temp, UnitTypeId.Celsius);

            return element;
        }              
    }
}
