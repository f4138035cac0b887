/*
 * Builds, once, a table that maps each CloudParameters code to a DictCloudParameter. Each entry
 * records the Revit parameter group, whether the parameter is per instance, its value type and a
 * formula flag. The constructor registers equipment, system, smoke removal, heating and cooling,
 * VRF and size parameters, then the collector parameters through AddCollectorParameters. The
 * indexer returns clones, so callers never hold the shared entries. GetCloudParameterEnumByString
 * turns a code string into the enum, with an empty string mapping to HCP_NONE.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace PrivoNo.Parameters
{
    internal class CloudParametersDictionary
    {
        /// <summary>
        /// Created on the first read of Instance through the null-coalescing assignment.
        /// </summary>
        private static CloudParametersDictionary _Instance;

        public static CloudParametersDictionary Instance
        {
            get
            {
                return _Instance ?? (_Instance = new CloudParametersDictionary());
            }
        }

        /// <summary>
        /// Keyed by code; AddParameter assigns by index, so registering the same code again would
        /// replace the earlier entry rather than throw.
        /// </summary>
        private Dictionary<CloudParameters, DictCloudParameter> _Dictionary;

        /// <summary>
        /// These helpers return Revit's built-in parameter group ids so that the registration lines
        /// stay short.
        /// </summary>
        private static ForgeTypeId IdentityData
        {
            get { return GroupTypeId.IdentityData; }
        }

        private static ForgeTypeId Mechanical
        {
            get { return GroupTypeId.Mechanical; }
        }

        private static ForgeTypeId AnalyticalModel
        {
            get { return GroupTypeId.AnalyticalModel; }
        }

        private static ForgeTypeId MechanicalLoads
        {
            get { return GroupTypeId.MechanicalLoads; }
        }

        /// <summary>
        /// The argument order differs from the DictCloudParameter constructor, which takes (code,
        /// type, group, isInstance, isFormula); isFormula defaults to false.
        /// </summary>
        private void AddParameter(CloudParameters code, ForgeTypeId group, bool isInstanceParameter, CloudParameterTypes parameterType, bool isFormula = false)
        {
            _Dictionary[code] = new DictCloudParameter(code, parameterType, group, isInstanceParameter, isFormula);
        }

        private CloudParametersDictionary()
        {
            _Dictionary = new Dictionary<CloudParameters, DictCloudParameter>();

            // In this table every entry with isInstanceParameter false is also marked as a
            // formula, and every instance entry is not. This holds for HCP_EQUIPMENT_TYPE, SERIES,
            // DO_NOT_CHANGE_FAMILY_TYPE..., SERIES_WITH_FLOW_REGULATOR,
            // SPECIFIC_SMOKEPROOF_RESISTANCE, COMPANYID and REGULATING_VALVE_PARTNER.
            AddParameter(CloudParameters.HCP_EQUIPMENT_TYPE, IdentityData, false, CloudParameterTypes.text, true);
            // Calculation data is stored per instance as text in the Mechanical group.
            AddParameter(CloudParameters.HCP_EQUIPMENT_CALCULATION_DATA, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_EQUIPMENT_SERIES, IdentityData, false, CloudParameterTypes.text, true);
            AddParameter(CloudParameters.HCP_EQUIPMENT_MODEL, IdentityData, true, CloudParameterTypes.text);
            // Pressure losses use the pressure value type here and in the flow regulator, system
            // and valve subsystem entries below.
            AddParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS, Mechanical, true, CloudParameterTypes.pressure);
            AddParameter(CloudParameters.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES, IdentityData, false, CloudParameterTypes.@bool, true);
            AddParameter(CloudParameters.HCP_DO_NOT_SPLIT_DUCTS_BY_TAPS, IdentityData, true, CloudParameterTypes.@bool);
            AddParameter(CloudParameters.HCP_SPLIT_ELEMENT_BY_TAPS, IdentityData, true, CloudParameterTypes.@bool);
            AddParameter(CloudParameters.HCP_EQUIPMENT_SERIES_WITH_FLOW_REGULATOR, IdentityData, false, CloudParameterTypes.@bool, true);
            AddParameter(CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SETTING, Mechanical, true, CloudParameterTypes.text);
            // Specific smokeproof resistance is a plain double, type-level and a formula, not a
            // pressure value.
            AddParameter(CloudParameters.HCP_EQUIPMENT_SPECIFIC_SMOKEPROOF_RESISTANCE, Mechanical, false, CloudParameterTypes.@double, true);
            AddParameter(CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_PRESSURE_LOSS, Mechanical, true, CloudParameterTypes.pressure);
            AddParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT, Mechanical, true, CloudParameterTypes.pressure);
            AddParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW, Mechanical, true, CloudParameterTypes.flow);
            // The company id is a type-level integer marked as a formula.
            AddParameter(CloudParameters.HCP_COMPANYID, IdentityData, false, CloudParameterTypes.@int, true);
            AddParameter(CloudParameters.HCP_EQUIPMENT_FIXED_SIZE, IdentityData, true, CloudParameterTypes.@bool);
            AddParameter(CloudParameters.HCP_EQUIPMENT_VELOCITY, Mechanical, true, CloudParameterTypes.velocity);
            AddParameter(CloudParameters.HCP_EQUIPMENT_LINEAR_PRESSURE_LOSS, Mechanical, true, CloudParameterTypes.friction);
            AddParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE, Mechanical, true, CloudParameterTypes.temperature);
            AddParameter(CloudParameters.HCP_SYSTEM_INLET_TEMPERATURE, Mechanical, true, CloudParameterTypes.temperature);
            // System calculation ids are text in IdentityData, whereas
            // HCP_EQUIPMENT_CALCULATION_ID below is text in Mechanical.
            AddParameter(CloudParameters.HCP_SYSTEM_CALCULATION_ID, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_SYSTEM_VOLUME_FLOW, Mechanical, true, CloudParameterTypes.flow);
            AddParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS, Mechanical, true, CloudParameterTypes.pressure);
            // Smoke removal entries: the air flow is a flow value, the damper configuration is
            // text, and the correction coefficient and addendum are plain doubles.
            AddParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_FLOW, Mechanical, true, CloudParameterTypes.flow);
            AddParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_DAMPER_WORK_CONFIGURATION, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_COEFFICIENT, Mechanical, true, CloudParameterTypes.@double);
            AddParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_ADDENDUM, Mechanical, true, CloudParameterTypes.@double);
            AddParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE, Mechanical, true, CloudParameterTypes.pressure);
            AddParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_VOLUME_FLOW, Mechanical, true, CloudParameterTypes.flow);
            // Suctions are registered with the flow value type.
            AddParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_SUCTIONS, Mechanical, true, CloudParameterTypes.flow);
            AddParameter(CloudParameters.HCP_EQUIPMENT_REGULATING_VALVE_PARTNER, IdentityData, false, CloudParameterTypes.@bool, true);
            AddParameter(CloudParameters.HCP_EQUIPMENT_REGULATING_VALVE_SUBSYSTEM_PRESSURE_DROP, Mechanical, true, CloudParameterTypes.pressure);
            AddParameter(CloudParameters.HCP_EQUIPMENT_WITH_FLOW_REGULATOR, Mechanical, true, CloudParameterTypes.@bool);
            AddParameter(CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SERIES, Mechanical, true,  CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_MODEL, Mechanical, true, CloudParameterTypes.text);
            // Cooling, heating and required heating power use the power value type.
            AddParameter(CloudParameters.HCP_EQUIPMENT_COOLING_POWER, Mechanical, true, CloudParameterTypes.power);
            AddParameter(CloudParameters.HCP_EQUIPMENT_HEATING_POWER, Mechanical, true, CloudParameterTypes.power);
            AddParameter(CloudParameters.HCP_EQUIPMENT_REQUIRED_HEATING_POWER, Mechanical, true, CloudParameterTypes.power);
            AddParameter(CloudParameters.HCP_EQUIPMENT_CALCULATION_ID, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_INLET_COOLANT_TEMP, Mechanical, true, CloudParameterTypes.temperature);
            AddParameter(CloudParameters.HCP_OUTLET_COOLANT_TEMP, Mechanical, true, CloudParameterTypes.temperature);
            AddParameter(CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_HEATING_POWER, Mechanical, true, CloudParameterTypes.power);
            // Percent shares of the spatial element's power are stored as doubles, while the
            // deviation percents and heating reserve below are integers.
            AddParameter(CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_HEATING_POWER_PERCENT, Mechanical, true, CloudParameterTypes.@double);
            AddParameter(CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER, Mechanical, true, CloudParameterTypes.power);
            AddParameter(CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER_PERCENT, Mechanical, true, CloudParameterTypes.@double);
            AddParameter(CloudParameters.HCP_LOWER_COOLING_POWER_DEVIATION_PERCENT, Mechanical, true, CloudParameterTypes.@int);
            AddParameter(CloudParameters.HCP_UPPER_COOLING_POWER_DEVIATION_PERCENT, Mechanical, true, CloudParameterTypes.@int);
            AddParameter(CloudParameters.HCP_HEATING_POWER_RESERVE, Mechanical, true, CloudParameterTypes.@int);
            AddParameter(CloudParameters.HCP_EQUIPMENT_DONT_AUTO_RECALCULATE, Mechanical, true, CloudParameterTypes.@bool);
            // The smoke removal air mass flow is a plain double, not the mass type that the freon
            // charge on the next line uses.
            AddParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_MASS_FLOW, Mechanical, true, CloudParameterTypes.@double);
            AddParameter(CloudParameters.HCP_VRF_SYSTEM_FREON_CHARGE, Mechanical, true, CloudParameterTypes.mass);
            AddParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE, Mechanical, true, CloudParameterTypes.temperature);
            AddParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE, Mechanical, true, CloudParameterTypes.temperature);
            AddParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE, Mechanical, true, CloudParameterTypes.temperature);
            // Humidity values are doubles, while the dry and wet bulb values around them use the
            // temperature type.
            AddParameter(CloudParameters.HCP_VRF_SYSTEM_COOLING_HUMIDITY, Mechanical, true, CloudParameterTypes.@double);
            AddParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE, Mechanical, true, CloudParameterTypes.temperature);
            AddParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE, Mechanical, true, CloudParameterTypes.temperature);
            AddParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE, Mechanical, true, CloudParameterTypes.temperature);
            AddParameter(CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY, Mechanical, true, CloudParameterTypes.@double);
            // The hydraulic calculation settings are the only entry placed in the AnalyticalModel
            // group.
            AddParameter(CloudParameters.HCP_HYDRAULIC_SYSTEM_CALCULATION_SETTINGS, AnalyticalModel, true, CloudParameterTypes.text);
            // Minimum and maximum length, depth and height, and the element diameter, use the
            // length type and sit in IdentityData.
            AddParameter(CloudParameters.HCP_EQUIPMENT_MIN_LENGTH, IdentityData, true, CloudParameterTypes.length);
            AddParameter(CloudParameters.HCP_EQUIPMENT_MAX_LENGTH, IdentityData, true, CloudParameterTypes.length);
            AddParameter(CloudParameters.HCP_EQUIPMENT_MIN_DEPTH, IdentityData, true, CloudParameterTypes.length);
            AddParameter(CloudParameters.HCP_EQUIPMENT_MAX_DEPTH, IdentityData, true, CloudParameterTypes.length);
            AddParameter(CloudParameters.HCP_EQUIPMENT_MIN_HEIGHT, IdentityData, true, CloudParameterTypes.length);
            AddParameter(CloudParameters.HCP_EQUIPMENT_MAX_HEIGHT, IdentityData, true, CloudParameterTypes.length);
            AddParameter(CloudParameters.HCP_EQUIPMENT_ROOM_TEMPERATURE, Mechanical, true, CloudParameterTypes.temperature);
            AddParameter(CloudParameters.HCP_ELEMENT_DIAMETER, IdentityData, true, CloudParameterTypes.length);
            // The connection type is stored as an integer code.
            AddParameter(CloudParameters.HCP_EQUIPMENT_CONNECTION_TYPE, IdentityData, true, CloudParameterTypes.@int);
            AddParameter(CloudParameters.HCP_EQUIPMENT_MODEL_TYPE, IdentityData, true, CloudParameterTypes.text);
            // The collector parameters are registered last; their codes differ from those above,
            // so nothing registered earlier is overwritten.
            AddCollectorParameters();
        }

        private void AddCollectorParameters()
        {
            // Collector entries are all per instance: models and series are text in IdentityData,
            // and valve settings are text in Mechanical.
            AddParameter(CloudParameters.HCP_BRANCH_METER_MODEL, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_METER_SERIES, IdentityData, true, CloudParameterTypes.text);

            AddParameter(CloudParameters.HCP_SUPPLY_VALVE_MODEL, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_SUPPLY_VALVE_SERIES, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_SUPPLY_VALVE_SETTING, Mechanical, true, CloudParameterTypes.text);

            AddParameter(CloudParameters.HCP_RETURN_VALVE_MODEL, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_RETURN_VALVE_SERIES, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_RETURN_VALVE_SETTING, Mechanical, true, CloudParameterTypes.text);

            // Branch valves have one series but twelve numbered settings and twelve numbered
            // models, from 1 to 12.
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SERIES, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_1, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_2, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_3, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_4, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_5, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_6, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_7, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_8, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_9, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_10, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_11, Mechanical, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_SETTING_12, Mechanical, true, CloudParameterTypes.text);

            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_1, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_2, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_3, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_4, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_5, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_6, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_7, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_8, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_9, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_10, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_11, IdentityData, true, CloudParameterTypes.text);
            AddParameter(CloudParameters.HCP_BRANCH_VALVE_MODEL_12, IdentityData, true, CloudParameterTypes.text);

            // The pairing flag is a per-instance bool in IdentityData.
            AddParameter(CloudParameters.HCP_COLLECTOR_REGULATING_VALVES_PAIRING, IdentityData, true, CloudParameterTypes.@bool);
        }

        /// <summary>
        /// Each read returns a Clone of the stored entry, so changing the result leaves the table
        /// as it was. A code with no entry, for example HCP_NONE, throws KeyNotFoundException.
        /// </summary>
        public DictCloudParameter this[CloudParameters parameter]
        {
            get
            {
                return (DictCloudParameter)_Dictionary[parameter].Clone();
            }
        }

        /// <summary>
        /// Null or empty input gives HCP_NONE without parsing.
        /// </summary>
        public static CloudParameters GetCloudParameterEnumByString(string code)
        {
            if(string.IsNullOrEmpty(code))
            {
                return CloudParameters.HCP_NONE;
            }
            // The parse is case-sensitive, and an unknown name throws ArgumentException. A digit
            // string such as "3" is accepted as the underlying value 3, even if no member has that
            // value.
            return (CloudParameters)Enum.Parse(typeof(CloudParameters), code);
        }
    }
}
