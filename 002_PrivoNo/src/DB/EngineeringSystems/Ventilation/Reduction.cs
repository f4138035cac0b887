/*
 * Copies a calculated pressure drop, end pressure and temperature from a dynamic result onto the
 * wrapped element's parameters, given in pascals and degrees Celsius, and returns the same
 * wrapper.
 */
using Autodesk.Revit.DB;
using PrivoNo.Interface;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using Serilog;

namespace PrivoNo.DB.EngineeringSystems.Ventilation;

public class Reduction : EngineeringSystemElement
{
    public Reduction(Element element, PrivoNo.EngineeringSystems.EngineeringSystem engineeringSystem)
        : base(element, engineeringSystem) 
    {
    }

    /// <summary>
    /// Members of result are bound at runtime, so a missing PressureDrop, PressureEnd or Temp
    /// throws only when reached.
    /// </summary>
    public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
    {
        GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS)
            .Set((double)result.PressureDrop, UnitTypeId.Pascals);

        GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT)
            .Set((double)result.PressureEnd, UnitTypeId.Pascals);

        GetParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE)
            .Set((double)result.Temp, UnitTypeId.Celsius);

        return this;
    }
}
