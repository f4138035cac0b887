/*
 * Writes inlet and outlet coolant temperatures in degrees Celsius and volume flow in cubic metres
 * per second from a hydronic calculation result onto a terminal element, then returns the same
 * element.
 */
using Autodesk.Revit.DB;


using PrivoNo.EngineeringSystems;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;

namespace PrivoNo.DB.EngineeringSystems.Hydronic
{
    internal class Terminal : EngineeringSystemElement
    {
        public Terminal(Element element, PrivoNo.EngineeringSystems.EngineeringSystem engineeringSystem) : base(element, engineeringSystem)
        {
        }
        public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
        {
            GetParameter(CloudParameters.HCP_INLET_COOLANT_TEMP).Set((double)result.InputTemp, UnitTypeId.Celsius);
            GetParameter(CloudParameters.HCP_OUTLET_COOLANT_TEMP).Set((double)result.OutputTemp, UnitTypeId.Celsius);

            // A read-only flow parameter adds a system warning instead of throwing, and the
            // temperatures above stay written.
            try
            {
                GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW).Set((double)result.VolumeFlow, UnitTypeId.CubicMetersPerSecond);
            }
            catch (ParameterIsReadOnlyException ex)
            {
                _EngineeringSystem.Warnings.Add(ex.Message + " результаты не будут записаны");
            }

            return this;
        }
    }
}
