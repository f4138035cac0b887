namespace PrivoNo.Resources {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан средством StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Parameters {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Parameters() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrivoNo.Resources.Parameters", typeof(Parameters).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string HCP_BRANCH_METER_MODEL {
            get {
                return ResourceManager.GetString("HCP_BRANCH_METER_MODEL", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_METER_SERIES {
            get {
                return ResourceManager.GetString("HCP_BRANCH_METER_SERIES", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_1 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_1", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_10 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_10", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_11 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_11", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_12 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_12", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_2 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_2", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_3 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_3", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_4 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_4", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_5 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_5", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_6 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_6", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_7 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_7", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_8 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_8", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_MODEL_9 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_MODEL_9", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SERIES {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SERIES", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_1 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_1", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_10 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_10", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_11 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_11", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_12 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_12", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_2 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_2", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_3 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_3", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_4 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_4", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_5 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_5", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_6 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_6", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_7 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_7", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_8 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_8", resourceCulture);
            }
        }
        
        internal static string HCP_BRANCH_VALVE_SETTING_9 {
            get {
                return ResourceManager.GetString("HCP_BRANCH_VALVE_SETTING_9", resourceCulture);
            }
        }
        
        internal static string HCP_COLLECTOR_REGULATING_VALVES_PAIRING {
            get {
                return ResourceManager.GetString("HCP_COLLECTOR_REGULATING_VALVES_PAIRING", resourceCulture);
            }
        }
        
        internal static string HCP_COMPANYID {
            get {
                return ResourceManager.GetString("HCP_COMPANYID", resourceCulture);
            }
        }
        
        internal static string HCP_VRF_SYSTEM_COOLING_HUMIDITY {
            get {
                return ResourceManager.GetString("HCP_VRF_SYSTEM_COOLING_HUMIDITY", resourceCulture);
            }
        }
        
        internal static string HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES {
            get {
                return ResourceManager.GetString("HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES", resourceCulture);
            }
        }
        
        internal static string HCP_DO_NOT_SPLIT_DUCTS_BY_TAPS {
            get {
                return ResourceManager.GetString("HCP_DO_NOT_SPLIT_DUCTS_BY_TAPS", resourceCulture);
            }
        }
        
        internal static string HCP_ELEMENT_DIAMETER {
            get {
                return ResourceManager.GetString("HCP_ELEMENT_DIAMETER", resourceCulture);
            }
        }
        
        internal static string HCP_ENERGY_ANALYSIS_BUILD_VIRTUAL_ROOM {
            get {
                return ResourceManager.GetString("HCP_ENERGY_ANALYSIS_BUILD_VIRTUAL_ROOM", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_CALCULATION_DATA {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_CALCULATION_DATA", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_CALCULATION_ID {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_CALCULATION_ID", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_CONNECTION_TYPE {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_CONNECTION_TYPE", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_COOLING_POWER {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_COOLING_POWER", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_DONT_AUTO_RECALCULATE {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_DONT_AUTO_RECALCULATE", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_FIXED_SIZE {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_FIXED_SIZE", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_FLOW_REGULATOR_MODEL {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_FLOW_REGULATOR_MODEL", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_FLOW_REGULATOR_PRESSURE_LOSS {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_FLOW_REGULATOR_PRESSURE_LOSS", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_FLOW_REGULATOR_SERIES {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_FLOW_REGULATOR_SERIES", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_FLOW_REGULATOR_SETTING {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_FLOW_REGULATOR_SETTING", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_HEATING_POWER {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_HEATING_POWER", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_LINEAR_PRESSURE_LOSS {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_LINEAR_PRESSURE_LOSS", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_MAX_DEPTH {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_MAX_DEPTH", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_MAX_HEIGHT {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_MAX_HEIGHT", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_MAX_LENGTH {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_MAX_LENGTH", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_MIN_DEPTH {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_MIN_DEPTH", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_MIN_HEIGHT {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_MIN_HEIGHT", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_MIN_LENGTH {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_MIN_LENGTH", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_MODEL {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_MODEL", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_MODEL_TYPE {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_MODEL_TYPE", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_PRESSURE_LOSS {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_PRESSURE_LOSS", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_REGULATING_VALVE_PARTNER {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_REGULATING_VALVE_PARTNER", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_REGULATING_VALVE_SUBSYSTEM_PRESSURE_DROP {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_REGULATING_VALVE_SUBSYSTEM_PRESSURE_DROP", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_REQUIRED_HEATING_POWER {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_REQUIRED_HEATING_POWER", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_ROOM_TEMPERATURE {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_ROOM_TEMPERATURE", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_SERIES {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_SERIES", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_SERIES_WITH_FLOW_REGULATOR {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_SERIES_WITH_FLOW_REGULATOR", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER_PERCENT {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER_PERCENT", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_HEATING_POWER {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_HEATING_POWER", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_HEATING_POWER_PERCENT {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_HEATING_POWER_PERCENT", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_SPECIFIC_SMOKEPROOF_RESISTANCE {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_SPECIFIC_SMOKEPROOF_RESISTANCE", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_TEMPERATURE {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_TEMPERATURE", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_TYPE {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_TYPE", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_VELOCITY {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_VELOCITY", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_VOLUME_FLOW {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_VOLUME_FLOW", resourceCulture);
            }
        }
        
        internal static string HCP_EQUIPMENT_WITH_FLOW_REGULATOR {
            get {
                return ResourceManager.GetString("HCP_EQUIPMENT_WITH_FLOW_REGULATOR", resourceCulture);
            }
        }
        
        internal static string HCP_HEATING_POWER_RESERVE {
            get {
                return ResourceManager.GetString("HCP_HEATING_POWER_RESERVE", resourceCulture);
            }
        }
        
        internal static string HCP_VRF_SYSTEM_HEATING_HUMIDITY {
            get {
                return ResourceManager.GetString("HCP_VRF_SYSTEM_HEATING_HUMIDITY", resourceCulture);
            }
        }
        
        internal static string HCP_HYDRAULIC_SYSTEM_CALCULATION_SETTINGS {
            get {
                return ResourceManager.GetString("HCP_HYDRAULIC_SYSTEM_CALCULATION_SETTINGS", resourceCulture);
            }
        }
        
        internal static string HCP_INLET_COOLANT_TEMP {
            get {
                return ResourceManager.GetString("HCP_INLET_COOLANT_TEMP", resourceCulture);
            }
        }
        
        internal static string HCP_LOWER_COOLING_POWER_DEVIATION_PERCENT {
            get {
                return ResourceManager.GetString("HCP_LOWER_COOLING_POWER_DEVIATION_PERCENT", resourceCulture);
            }
        }
        
        internal static string HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE {
            get {
                return ResourceManager.GetString("HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE", resourceCulture);
            }
        }
        
        internal static string HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE {
            get {
                return ResourceManager.GetString("HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE", resourceCulture);
            }
        }
        
        internal static string HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE {
            get {
                return ResourceManager.GetString("HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE", resourceCulture);
            }
        }
        
        internal static string HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE {
            get {
                return ResourceManager.GetString("HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE", resourceCulture);
            }
        }
        
        internal static string HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE {
            get {
                return ResourceManager.GetString("HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE", resourceCulture);
            }
        }
        
        internal static string HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE {
            get {
                return ResourceManager.GetString("HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE", resourceCulture);
            }
        }
        
        internal static string HCP_OUTLET_COOLANT_TEMP {
            get {
                return ResourceManager.GetString("HCP_OUTLET_COOLANT_TEMP", resourceCulture);
            }
        }
        
        internal static string HCP_RETURN_VALVE_MODEL {
            get {
                return ResourceManager.GetString("HCP_RETURN_VALVE_MODEL", resourceCulture);
            }
        }
        
        internal static string HCP_RETURN_VALVE_SERIES {
            get {
                return ResourceManager.GetString("HCP_RETURN_VALVE_SERIES", resourceCulture);
            }
        }
        
        internal static string HCP_RETURN_VALVE_SETTING {
            get {
                return ResourceManager.GetString("HCP_RETURN_VALVE_SETTING", resourceCulture);
            }
        }
        
        internal static string HCP_ROOM_TEMPERATURE {
            get {
                return ResourceManager.GetString("HCP_ROOM_TEMPERATURE", resourceCulture);
            }
        }
        
        internal static string HCP_SPLIT_ELEMENT_BY_TAPS {
            get {
                return ResourceManager.GetString("HCP_SPLIT_ELEMENT_BY_TAPS", resourceCulture);
            }
        }
        
        internal static string HCP_SUPPLY_VALVE_MODEL {
            get {
                return ResourceManager.GetString("HCP_SUPPLY_VALVE_MODEL", resourceCulture);
            }
        }
        
        internal static string HCP_SUPPLY_VALVE_SERIES {
            get {
                return ResourceManager.GetString("HCP_SUPPLY_VALVE_SERIES", resourceCulture);
            }
        }
        
        internal static string HCP_SUPPLY_VALVE_SETTING {
            get {
                return ResourceManager.GetString("HCP_SUPPLY_VALVE_SETTING", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_CALCULATION_ID {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_CALCULATION_ID", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_INLET_TEMPERATURE {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_INLET_TEMPERATURE", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_PRESSURE_LOSS {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_PRESSURE_LOSS", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_ADDENDUM {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_ADDENDUM", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_COEFFICIENT {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_COEFFICIENT", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_SMOKE_REMOVAL_FAN_VOLUME_FLOW {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_SMOKE_REMOVAL_FAN_VOLUME_FLOW", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_FLOW {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_FLOW", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_MASS_FLOW {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_MASS_FLOW", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_DAMPER_WORK_CONFIGURATION {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_DAMPER_WORK_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_SMOKE_REMOVAL_SUCTIONS {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_SMOKE_REMOVAL_SUCTIONS", resourceCulture);
            }
        }
        
        internal static string HCP_SYSTEM_VOLUME_FLOW {
            get {
                return ResourceManager.GetString("HCP_SYSTEM_VOLUME_FLOW", resourceCulture);
            }
        }
        
        internal static string HCP_UNDERGROUND_ZONE_NUMBER {
            get {
                return ResourceManager.GetString("HCP_UNDERGROUND_ZONE_NUMBER", resourceCulture);
            }
        }
        
        internal static string HCP_UPPER_COOLING_POWER_DEVIATION_PERCENT {
            get {
                return ResourceManager.GetString("HCP_UPPER_COOLING_POWER_DEVIATION_PERCENT", resourceCulture);
            }
        }
        
        internal static string HCP_VRF_SYSTEM_FREON_CHARGE {
            get {
                return ResourceManager.GetString("HCP_VRF_SYSTEM_FREON_CHARGE", resourceCulture);
            }
        }
    }
}
