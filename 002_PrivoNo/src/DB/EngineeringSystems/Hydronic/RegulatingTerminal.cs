/*
 * Writes a hydronic calculation result onto a terminal with a regulating valve: the valve's
 * pressure loss, the branch-end pressure, the valve setting, coolant temperatures and volume flow.
 * The valve loss is derived from the loss already stored on the element, so that parameter must be
 * filled before this runs.
 */
using Autodesk.Revit.DB;


using PrivoNo.EngineeringSystems;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;

namespace PrivoNo.DB.EngineeringSystems.Hydronic
{
    public class RegulatingTerminal : EngineeringSystemElement
    {
        public RegulatingTerminal(Element element, PrivoNo.EngineeringSystems.EngineeringSystem engineeringSystem) : base(element, engineeringSystem) { }
        public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
        {
            double elementPressure = GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).ConvertValueTo(UnitTypeId.Pascals);  // Потери давления на Арматуре
            // Valve loss is the total drop minus the fitting's own loss; for example, 5000 Pa
            // minus 1200 Pa gives 3800 Pa.
            GetParameter(CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_PRESSURE_LOSS).Set((double)result.PressureDrop - elementPressure, UnitTypeId.Pascals);  // Потери давления на Регулирующем клапане
            GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT).Set((double)result.PressureEnd, UnitTypeId.Pascals);  // Падение давления в конце ветки (в регулирующем клапане)
            GetParameter(CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SETTING).Set(result.SettingLabel.ToString()); // Настройка регулирующего клапана
            GetParameter(CloudParameters.HCP_INLET_COOLANT_TEMP).Set((double)result.InputTemp, UnitTypeId.Celsius);
            GetParameter(CloudParameters.HCP_OUTLET_COOLANT_TEMP).Set((double)result.OutputTemp, UnitTypeId.Celsius);

            // A read-only flow parameter only adds a warning to the system, and the values set
            // above stay written.
            try {
                GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW).Set((double)result.VolumeFlow, UnitTypeId.CubicMetersPerSecond);
            }
            catch (ParameterIsReadOnlyException ex) {
                _EngineeringSystem.Warnings.Add(ex.Message + " результаты не будут записаны");
            }


            return this;
        }
    }
}
