/*
 * Writes one hydronic calculation result, read from a dynamic object, into cloud parameters on a
 * Revit valve element. Optional parameters are read inside empty catches, so their absence skips
 * only that write. The element's family type may then switch to the result's series name, and a
 * failed switch adds a warning.
 */
using System;
using PrivoNo.EngineeringSystems;
using PrivoNo.Parameters;
using Autodesk.Revit.DB;
using PrivoNo.Utils;

namespace PrivoNo.DB.EngineeringSystems.Hydronic
{
    public class Valve : EngineeringSystemElement
    {
        public Valve(Element element, EngineeringSystem engineeringSystem) : base(element, engineeringSystem)
        {

        }

        /// <summary>
        /// Members of the dynamic result bind at runtime, so a missing member throws here instead
        /// of failing at compile time.
        /// </summary>
        public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
        {
            DictCloudParameter dictCloudParameter = null;
            try
            {
                // Only the lookup is guarded; a null parameter later skips the paired-valve
                // pressure write.
                dictCloudParameter = GetParameter(CloudParameters.HCP_EQUIPMENT_REGULATING_VALVE_SUBSYSTEM_PRESSURE_DROP);
            }
            catch { }

            GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW).Set((double)result.VolumeFlow, UnitTypeId.CubicMetersPerSecond);
            GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).Set((double)result.PressureDrop, UnitTypeId.Pascals);
            GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT).Set((double)result.PressureEnd, UnitTypeId.Pascals);
            if (dictCloudParameter != null)
                dictCloudParameter.Set((double)result.PressureDropToPairedValve, UnitTypeId.Pascals);
            GetParameter(CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SETTING).Set(result.SettingLabel.ToString());

            try
            {
                GetParameter(CloudParameters.HCP_EQUIPMENT_MODEL).Set(result.SeriaName.ToString());
            }
            catch { }

            // Defaults to false, so an unreadable flag still allows the type change.
            bool dont_change_family_type = false;
            try
            {
                dont_change_family_type = GetParameter(CloudParameters.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES).Value.AsBool;
            }
            catch { }

            if (!isFixedSize && !dont_change_family_type)
            {
                if (!FamilyUtils.ChangeFamilyType(_EngineeringSystem.RevitDocument, _Element, Convert.ToString(result.SeriaName), false))
                {
                    // The failure only adds a warning; the method still returns normally.
                    _EngineeringSystem.Warnings.Add(string.Format(PrivoNo.Resources.Warnings.CannotSetValveType, result.SeriaName, result.ID));
                }
            }

            return this;
        }
    }
}
