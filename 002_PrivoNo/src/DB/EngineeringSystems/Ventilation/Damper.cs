/*
 * Writes a dynamic damper calculation result into the element's parameters and may swap its family
 * type to the result's series name. Failures in the volume flow, model and opt-out flag steps are
 * swallowed, but the pressure and setting writes let exceptions escape.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using PrivoNo.Interface;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.EngineeringSystems;
using PrivoNo.Utils;
using CloudParameters = PrivoNo.Parameters.CloudParameters;

namespace PrivoNo.DB.EngineeringSystems.Ventilation
{
    public class Damper : EngineeringSystemElement
    {
        public Damper(Element element, EngineeringSystem engineeringSystem) : base(element, engineeringSystem)
        {
        }

        public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
        {
            try
            {
                GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW).Set((double)result.VolumeFlow, UnitTypeId.CubicMetersPerSecond);
            }
            catch { }

            // Unlike volume flow, these writes are unguarded, so a missing result member or
            // parameter aborts the rest of the method.
            GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).Set((double)result.PressureDrop, UnitTypeId.Pascals);
            GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT).Set((double)result.PressureEnd, UnitTypeId.Pascals);

            GetParameter(CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SETTING).Set(result.SettingAngle.ToString());

            try
            {
                GetParameter(CloudParameters.HCP_EQUIPMENT_MODEL).Set(result.SeriaName.ToString());
            }
            catch { }

            bool ignoreChange = false;
            try
            {
                // If the flag parameter is absent or unreadable, ignoreChange stays false and the
                // type change goes ahead.
                ignoreChange = this.GetParameter(CloudParameters.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES).Value.AsBool;
            }
            catch { }

            if (!isFixedSize && !ignoreChange)
            {
                // A failed type change is recorded as a system warning naming the series and
                // result ID instead of throwing.
                if (!FamilyUtils.ChangeFamilyType(_EngineeringSystem.RevitDocument, _Element, Convert.ToString(result.SeriaName), false))
                {
                    this._EngineeringSystem.Warnings.Add(string.Format(Warnings.CannotSetDamperType, result.SeriaName, result.ID));
                }
            }

            return this;
        }
    }
}
