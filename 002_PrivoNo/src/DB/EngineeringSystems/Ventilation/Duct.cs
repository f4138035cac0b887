/*
 * Writes one duct's calculation result back to its Revit element. The result is read through
 * dynamic binding, so a property missing from the result object fails at runtime. When the size is
 * not fixed, the duct's width and height or its diameter are set from the result's dimensions in
 * meters, depending on the element's shape. The flow, velocity, pressures and temperature are then
 * stored in cloud parameters, each with an explicit unit. The method returns the same instance.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Parameters;
using PrivoNo.Utils;

namespace PrivoNo.DB.EngineeringSystems.Ventilation;

public class Duct : EngineeringSystemElement
{
    public Duct(Element element, EngineeringSystem engineeringSystem) : base(element, engineeringSystem)
    {
    }

    public override CloudElement SetCalculationResult(object result, bool isFixedSize)
    {
        // Dimensions are read before isFixedSize is checked, so the result must carry a Dimensions
        // property even for fixed-size ducts.
        DimensionsStructure dimensions = DynamicTypeUtils.GetDimensionsProperty(((dynamic)result).Dimensions);
        if (!isFixedSize)
        {
            // The element's own shape picks the branch, and the dimensions are expected to be the
            // matching structure type.
            if (EngineeringSystemUtils.GetDimensionsType(_Element) == DimensionsType.RECTANGULAR)
            {
                // Meters are converted to Revit internal length units, so a width of 0.3 m becomes
                // about 0.984 ft.
                var width =
                    ScalarValueUtils.ConvertToInternalUnits(
                        (dimensions as RectangularDimensionsStructure).Width, UnitTypeId.Meters);
                var height =
                    ScalarValueUtils.ConvertToInternalUnits(
                        (dimensions as RectangularDimensionsStructure).Height, UnitTypeId.Meters);

                ParameterUtils.SetParameterValue(_Element, BuiltInParameter.RBS_CURVE_WIDTH_PARAM, width);
                ParameterUtils.SetParameterValue(_Element, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, height);
            }
            else if (EngineeringSystemUtils.GetDimensionsType(_Element) == DimensionsType.ROUND)
            {
                var diamNom =
                    ScalarValueUtils.ConvertToInternalUnits(
                        (dimensions as RoundDimensionsStructure).DiameterNominal, UnitTypeId.Meters);

                // Only the nominal diameter is written to the element.
                ParameterUtils.SetParameterValue(_Element, BuiltInParameter.RBS_CURVE_DIAMETER_PARAM, diamNom);
            }
        }

        DictCloudParameter volFlowParam = GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW);
        // The dynamic value is cast to double so the typed Set overload is chosen; the unit tells
        // which unit the value is in, here cubic meters per second.
        volFlowParam.Set((double)((dynamic)result).VolumeFlow, UnitTypeId.CubicMetersPerSecond);

        DictCloudParameter velParam = GetParameter(CloudParameters.HCP_EQUIPMENT_VELOCITY);
        velParam.Set((double)((dynamic)result).Velocity, UnitTypeId.MetersPerSecond);

        DictCloudParameter pressureLosParam = GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS);
        pressureLosParam.Set((double)((dynamic)result).PressureDrop, UnitTypeId.Pascals);

        DictCloudParameter pressureLoseInEqParam = GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT);
        // The result's PressureEnd value is stored under the pressure-loss-in-equipment parameter.
        pressureLoseInEqParam.Set((double)((dynamic)result).PressureEnd, UnitTypeId.Pascals);

        DictCloudParameter specificPressureLoseParam = GetParameter(CloudParameters.HCP_EQUIPMENT_LINEAR_PRESSURE_LOSS);
        specificPressureLoseParam.Set((double)((dynamic)result).SpecificPressureDrop, UnitTypeId.PascalsPerMeter);

        DictCloudParameter tempParam = GetParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE);
        tempParam.Set((double)((dynamic)result).Temp, UnitTypeId.Celsius);

        // The element itself is returned as the CloudElement result.
        return this;
    }
}
