/*
 * Copies a hydronic calculation result onto a reduction element: its pressure drop and the
 * branch-end pressure in Pascals, and its temperature in degrees Celsius, then returns the same
 * element.
 */
using Autodesk.Revit.DB;


using PrivoNo.DB.EngineeringSystems.Hydronic;
using PrivoNo.EngineeringSystems;
using PrivoNo.Parameters;

namespace PrivoNo.DB.EngineeringSystems.Hydronic
{
    public class Reduction : EngineeringSystemElement
    {
        public Reduction(Element element, PrivoNo.EngineeringSystems.EngineeringSystem engineeringSystem) : base(element, engineeringSystem){}
        /// <summary>
        /// Result members are bound at run time, so a missing one throws only when this runs.
        /// </summary>
        public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
        {
            GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).Set((double)result.PressureDrop, UnitTypeId.Pascals); // Падение давления на Пережиме
            GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT).Set((double)result.PressureEnd, UnitTypeId.Pascals); // Падение давления в конце ветки (перед Пережимом)
            GetParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE).Set((double)result.Temp, UnitTypeId.Celsius);
            return this;
        }

    }
}
