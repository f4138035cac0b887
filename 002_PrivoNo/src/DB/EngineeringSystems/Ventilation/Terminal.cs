/*
 * Writes the end pressure from a dynamic calculation result onto the wrapped terminal, and its
 * volume flow when that succeeds, and returns the same wrapper.
 */
using Autodesk.Revit.DB;
using PrivoNo.EngineeringSystems;
using PrivoNo.Parameters;

namespace PrivoNo.DB.EngineeringSystems.Ventilation;

public class Terminal : EngineeringSystemElement
{
    public Terminal(Element element, PrivoNo.EngineeringSystems.EngineeringSystem engineeringSystem) 
        : base(element, engineeringSystem)
    {
    }
    
    public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
    {
        GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT)
            .Set((double)result.PressureEnd, UnitTypeId.Pascals);

        // The end pressure is already written. Any failure reading VolumeFlow or setting it is
        // swallowed, so the call still returns normally.
        try
        {
            GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW)
                .Set((double)result.VolumeFlow, UnitTypeId.CubicMetersPerSecond);
        }
        catch 
        {
        }
        
        return this;
    }
}
