/*
 * Writes a pressure and temperature calculation result back onto a duct branch element. When the
 * size is not fixed, the branch is rebuilt through the cloud document from the result's duct and
 * middle ID arrays, its insulation is reapplied to the new element, and the result is written
 * there; otherwise the current element receives it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using CoreWCF;
using PrivoNo.EngineeringSystems;
using PrivoNo.Parameters;
using PrivoNo.Utils;

namespace PrivoNo.DB.EngineeringSystems.Ventilation
{
    public class X_Branch : EngineeringSystemElement
    {
        public X_Branch(Element element, EngineeringSystem engineeringSystem) : base(element, engineeringSystem)
        { }

        public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
        {
            var element = this;

            if (!isFixedSize)
            {
                // Insulation is read before rebuilding so it can be reapplied to the new branch's
                // id.
                var insulation = GetInsulation();
                Element newBranch;
                try
                {
                    newBranch = _EngineeringSystem.CloudDocument.Recreate_X_Branch((int)result.ID,
                                (int)result.ID_1_Duct, DynamicTypeUtils.ReadArray(result.ID_1_Middle),
                                (int)result.ID_2_Duct, DynamicTypeUtils.ReadArray(result.ID_2_Middle),
                                (int)result.ID_T_1_Duct, DynamicTypeUtils.ReadArray(result.ID_T_1_Middle),
                                (int)result.ID_T_2_Duct, DynamicTypeUtils.ReadArray(result.ID_T_2_Middle));
                    _EngineeringSystem.CloudDocument.RecreateInsulation(insulation, newBranch.Id);
                }
                catch 
                {
                    // Any failure, including in the insulation step, records a warning with the
                    // result ID and returns the original element with no parameters set.
                    _EngineeringSystem.Warnings.Add(string.Format(PrivoNo.Resources.Warnings.CannotRecreateCross, result.ID));
                    return this;
                }

                element = new X_Branch(newBranch, _EngineeringSystem);
            }

            // These members are resolved on the dynamic result at runtime, so a missing or
            // non-numeric member throws here, outside the try block.
            element.GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).Set((double)result.PressureDrop, UnitTypeId.Pascals);
            element.GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT).Set((double)result.PressureEnd, UnitTypeId.Pascals);
            element.GetParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE).Set((double)result.Temp, UnitTypeId.Celsius);

            return element;
        }
    }
}
