/*
 * Writes a hydronic calculation result back onto a pipe element: SetCalculationResult reads named
 * members from a result object bound at runtime and stores each one in a parameter with an
 * explicit unit. If the size is not fixed, it also resizes the pipe from the result's nominal
 * diameter. It returns the same instance.
 */
using Autodesk.Revit.DB;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Parameters;
using PrivoNo.Utils;

namespace PrivoNo.DB.EngineeringSystems.Hydronic;

public class Pipe : EngineeringSystemElement
{
    public Pipe(Element element, PrivoNo.EngineeringSystems.EngineeringSystem engineeringSystem) : base(element,
        engineeringSystem)
    {
    }

    public override CloudElement SetCalculationResult(object result, bool isFixedSize)
    {
        var volumeFlowParameter = GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW);
        // Members are read through dynamic binding, so a result without a member fails at runtime,
        // not at compile time. The unit passed with each value says what the raw number means.
        volumeFlowParameter.Set((double)((dynamic)result).VolumeFlow, UnitTypeId.CubicMetersPerSecond);

        var pressureLossParameter = GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS);
        pressureLossParameter.Set((double)((dynamic)result).PressureDrop, UnitTypeId.Pascals);

        var velocityParameter = GetParameter(CloudParameters.HCP_EQUIPMENT_VELOCITY);
        velocityParameter.Set((double)((dynamic)result).Velocity, UnitTypeId.MetersPerSecond);

        var systemPressureLossParameter = GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT);
        // The pressure at the segment's end, not its own drop, goes into the system pressure loss
        // parameter.
        systemPressureLossParameter.Set((double)((dynamic)result).PressureEnd, UnitTypeId.Pascals);

        var linearPressureLossParameter = GetParameter(CloudParameters.HCP_EQUIPMENT_LINEAR_PRESSURE_LOSS);
        linearPressureLossParameter.Set((double)((dynamic)result).SpecificPressureDrop, UnitTypeId.PascalsPerMeter);

        var heatingPowerParameter = GetParameter(CloudParameters.HCP_EQUIPMENT_HEATING_POWER);
        heatingPowerParameter.Set((double)((dynamic)result).HeatingPower, UnitTypeId.Watts);

        var coolingPowerParameter = GetParameter(CloudParameters.HCP_EQUIPMENT_COOLING_POWER);
        coolingPowerParameter.Set((double)((dynamic)result).CoolingPower, UnitTypeId.Watts);

        var temperatureParameter = GetParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE);
        temperatureParameter.Set((double)((dynamic)result).Temp, UnitTypeId.Celsius);

        if (!isFixedSize)
        {
            // Only here is the nominal diameter, in meters, converted to internal units and
            // written to the pipe. With a fixed size, the current diameter is kept.
            var dimensions = DynamicTypeUtils.GetDimensionsProperty(((dynamic)result).Dimensions)
                as RoundDimensionsStructure;
            var diameter = ScalarValueUtils.ConvertToInternalUnits(dimensions.DiameterNominal, UnitTypeId.Meters);
            ParameterUtils.SetParameterValue(_Element, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, diameter);
        }

        return this;
    }
}
