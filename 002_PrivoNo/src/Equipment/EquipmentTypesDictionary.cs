using System.Collections.Generic;
using PrivoNo.DB;
using PrivoNo.Parameters;

namespace PrivoNo.Equipment
{
    /// <summary>
    /// Registry mapping each equipment type to the cloud parameters its families carry, and the
    /// check of an element's equipment type.
    /// </summary>
    internal class EquipmentTypesDictionary
    {
        private static EquipmentTypesDictionary _Instance;

        public static EquipmentTypesDictionary Instance
        {
            get
            {
                return _Instance ?? (_Instance = new EquipmentTypesDictionary());
            }
        }

        private Dictionary<EquipmentTypes, EquipmentType> _Dictionary;

        /// <summary>
        /// Every type starts with HCP_EQUIPMENT_TYPE, the parameter that names the type in a family.
        /// </summary>
        private void AddType(EquipmentTypes equipmentType, params CloudParameters[] parameters)
        {
            List<CloudParameters> list = new List<CloudParameters>() { CloudParameters.HCP_EQUIPMENT_TYPE };
            list.AddRange(parameters);
            _Dictionary[equipmentType] = new EquipmentType(list);
        }

        private EquipmentTypesDictionary()
        {
            _Dictionary = new Dictionary<EquipmentTypes, EquipmentType>();

            // VRF: the indoor unit is read by the VRF system and the indoor unit recalculation,
            // the outdoor unit gives its calculation data; a refnet is recognised by its type only.
            AddType(EquipmentTypes.ET_VRF_INDOOR_UNIT,
                CloudParameters.HCP_EQUIPMENT_CALCULATION_DATA, CloudParameters.HCP_EQUIPMENT_COOLING_POWER, CloudParameters.HCP_EQUIPMENT_HEATING_POWER,
                CloudParameters.HCP_EQUIPMENT_DONT_AUTO_RECALCULATE, CloudParameters.HCP_UPPER_COOLING_POWER_DEVIATION_PERCENT, CloudParameters.HCP_LOWER_COOLING_POWER_DEVIATION_PERCENT,
                CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER, CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER_PERCENT);
            AddType(EquipmentTypes.ET_VRF_OUTDOOR_UNIT,
                CloudParameters.HCP_EQUIPMENT_CALCULATION_DATA);
            AddType(EquipmentTypes.ET_VRF_REFNET);

            // Ventilation: air terminals and dampers are sent to the calculation and receive its
            // results; a smoke removal damper may stand either as a damper or as a terminal. Fans,
            // wall dampers and other equipment are sent as additional elements with their pressure
            // loss, the one parameter read from them; other equipment in a hydronic system reaches
            // UnknownElementHandler, which reads it without a guard.
            AddType(EquipmentTypes.ET_VENTILATION_AIR_TERMINAL,
                CloudParameters.HCP_COMPANYID, CloudParameters.HCP_EQUIPMENT_MODEL, CloudParameters.HCP_EQUIPMENT_CALCULATION_DATA,
                CloudParameters.HCP_EQUIPMENT_SERIES_WITH_FLOW_REGULATOR, CloudParameters.HCP_EQUIPMENT_SPECIFIC_SMOKEPROOF_RESISTANCE,
                CloudParameters.HCP_EQUIPMENT_FIXED_SIZE, CloudParameters.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES,
                CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW, CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS, CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT,
                CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SETTING);
            AddType(EquipmentTypes.ET_VENTILATION_FAN,
                CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS);
            AddType(EquipmentTypes.ET_VENTILATION_DAMPER,
                CloudParameters.HCP_COMPANYID, CloudParameters.HCP_EQUIPMENT_SERIES, CloudParameters.HCP_EQUIPMENT_MODEL,
                CloudParameters.HCP_EQUIPMENT_SPECIFIC_SMOKEPROOF_RESISTANCE,
                CloudParameters.HCP_EQUIPMENT_FIXED_SIZE, CloudParameters.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES,
                CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW, CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS, CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT,
                CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SETTING);
            AddType(EquipmentTypes.ET_VENTILATION_SMOKE_REMOVAL_DAMPER,
                CloudParameters.HCP_COMPANYID, CloudParameters.HCP_EQUIPMENT_SERIES, CloudParameters.HCP_EQUIPMENT_MODEL, CloudParameters.HCP_EQUIPMENT_CALCULATION_DATA,
                CloudParameters.HCP_EQUIPMENT_SERIES_WITH_FLOW_REGULATOR, CloudParameters.HCP_EQUIPMENT_SPECIFIC_SMOKEPROOF_RESISTANCE,
                CloudParameters.HCP_EQUIPMENT_FIXED_SIZE, CloudParameters.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES,
                CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW, CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS, CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT,
                CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SETTING);
            AddType(EquipmentTypes.ET_VENTILATION_SMOKE_REMOVAL_WALL_DAMPER,
                CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS);
            AddType(EquipmentTypes.ET_VENTILATION_NONE,
                CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS);

            // Hydronics: regulating valves and other accessories go through the same valve
            // handling and receive the same results.
            AddType(EquipmentTypes.ET_HYDRAULICS_REGULATING_VALVE,
                CloudParameters.HCP_COMPANYID, CloudParameters.HCP_EQUIPMENT_SERIES, CloudParameters.HCP_EQUIPMENT_MODEL,
                CloudParameters.HCP_EQUIPMENT_FIXED_SIZE, CloudParameters.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES,
                CloudParameters.HCP_EQUIPMENT_REGULATING_VALVE_PARTNER, CloudParameters.HCP_EQUIPMENT_REGULATING_VALVE_SUBSYSTEM_PRESSURE_DROP,
                CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW, CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS, CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT,
                CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SETTING);
            _Dictionary[EquipmentTypes.ET_HYDRAULICS_ACCESSORY] = _Dictionary[EquipmentTypes.ET_HYDRAULICS_REGULATING_VALVE];

            // Chillers and fan coils: a fan coil is a plain terminal of the hydronic calculation;
            // a chiller that is not the base equipment of its system is an additional element,
            // whose pressure loss UnknownElementHandler reads.
            AddType(EquipmentTypes.ET_CHF_FANCOIL,
                CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS, CloudParameters.HCP_EQUIPMENT_HEATING_POWER, CloudParameters.HCP_EQUIPMENT_COOLING_POWER,
                CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW, CloudParameters.HCP_INLET_COOLANT_TEMP, CloudParameters.HCP_OUTLET_COOLANT_TEMP);
            AddType(EquipmentTypes.ET_CHF_CHILLER,
                CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS);

            // Heating: a heating terminal is a terminal of the hydronic calculation, possibly with
            // a flow regulator, and the subject of the radiators recalculation; a collector
            // carries its main, meter and branch valves.
            AddType(EquipmentTypes.ET_HEATING_HEATING_TERMINAL,
                CloudParameters.HCP_COMPANYID, CloudParameters.HCP_EQUIPMENT_SERIES, CloudParameters.HCP_EQUIPMENT_MODEL_TYPE,
                CloudParameters.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES,
                CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS, CloudParameters.HCP_EQUIPMENT_HEATING_POWER, CloudParameters.HCP_EQUIPMENT_COOLING_POWER,
                CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW, CloudParameters.HCP_INLET_COOLANT_TEMP, CloudParameters.HCP_OUTLET_COOLANT_TEMP,
                CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT,
                CloudParameters.HCP_EQUIPMENT_WITH_FLOW_REGULATOR, CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SERIES, CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_MODEL,
                CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SETTING, CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_PRESSURE_LOSS,
                CloudParameters.HCP_EQUIPMENT_DONT_AUTO_RECALCULATE, CloudParameters.HCP_EQUIPMENT_CALCULATION_ID, CloudParameters.HCP_HEATING_POWER_RESERVE,
                CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_HEATING_POWER, CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_HEATING_POWER_PERCENT,
                CloudParameters.HCP_EQUIPMENT_ROOM_TEMPERATURE, CloudParameters.HCP_EQUIPMENT_CONNECTION_TYPE,
                CloudParameters.HCP_EQUIPMENT_MIN_LENGTH, CloudParameters.HCP_EQUIPMENT_MAX_LENGTH, CloudParameters.HCP_EQUIPMENT_MIN_DEPTH,
                CloudParameters.HCP_EQUIPMENT_MAX_DEPTH, CloudParameters.HCP_EQUIPMENT_MIN_HEIGHT, CloudParameters.HCP_EQUIPMENT_MAX_HEIGHT);
            AddType(EquipmentTypes.ET_HEATING_COLLECTOR,
                CloudParameters.HCP_COMPANYID, CloudParameters.HCP_EQUIPMENT_FIXED_SIZE, CloudParameters.HCP_COLLECTOR_REGULATING_VALVES_PAIRING,
                CloudParameters.HCP_SUPPLY_VALVE_SERIES, CloudParameters.HCP_SUPPLY_VALVE_MODEL, CloudParameters.HCP_SUPPLY_VALVE_SETTING,
                CloudParameters.HCP_RETURN_VALVE_SERIES, CloudParameters.HCP_RETURN_VALVE_MODEL, CloudParameters.HCP_RETURN_VALVE_SETTING,
                CloudParameters.HCP_BRANCH_METER_SERIES, CloudParameters.HCP_BRANCH_METER_MODEL, CloudParameters.HCP_BRANCH_VALVE_SERIES,
                CloudParameters.HCP_BRANCH_VALVE_MODEL_1, CloudParameters.HCP_BRANCH_VALVE_MODEL_2, CloudParameters.HCP_BRANCH_VALVE_MODEL_3,
                CloudParameters.HCP_BRANCH_VALVE_MODEL_4, CloudParameters.HCP_BRANCH_VALVE_MODEL_5, CloudParameters.HCP_BRANCH_VALVE_MODEL_6,
                CloudParameters.HCP_BRANCH_VALVE_MODEL_7, CloudParameters.HCP_BRANCH_VALVE_MODEL_8, CloudParameters.HCP_BRANCH_VALVE_MODEL_9,
                CloudParameters.HCP_BRANCH_VALVE_MODEL_10, CloudParameters.HCP_BRANCH_VALVE_MODEL_11, CloudParameters.HCP_BRANCH_VALVE_MODEL_12,
                CloudParameters.HCP_BRANCH_VALVE_SETTING_1, CloudParameters.HCP_BRANCH_VALVE_SETTING_2, CloudParameters.HCP_BRANCH_VALVE_SETTING_3,
                CloudParameters.HCP_BRANCH_VALVE_SETTING_4, CloudParameters.HCP_BRANCH_VALVE_SETTING_5, CloudParameters.HCP_BRANCH_VALVE_SETTING_6,
                CloudParameters.HCP_BRANCH_VALVE_SETTING_7, CloudParameters.HCP_BRANCH_VALVE_SETTING_8, CloudParameters.HCP_BRANCH_VALVE_SETTING_9,
                CloudParameters.HCP_BRANCH_VALVE_SETTING_10, CloudParameters.HCP_BRANCH_VALVE_SETTING_11, CloudParameters.HCP_BRANCH_VALVE_SETTING_12);
        }

        public EquipmentType this[EquipmentTypes equipmentType]
        {
            get
            {
                return (EquipmentType)_Dictionary[equipmentType].Clone();
            }
        }

        /// <summary>
        /// True when the element's HCP_EQUIPMENT_TYPE value is the name of the given member, as
        /// the family commands write it; an element without that parameter is not of any type.
        /// </summary>
        public bool CheckEquipmentIs(CloudElement element, EquipmentTypes equipmentType)
        {
            return element.TryGetParameter(CloudParameters.HCP_EQUIPMENT_TYPE, out DictCloudParameter parameter)
                && parameter.Value.AsText == equipmentType.ToString();
        }
    }
}
