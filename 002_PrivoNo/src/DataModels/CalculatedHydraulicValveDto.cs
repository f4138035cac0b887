using PrivoNo.EngineeringSystems.Calculation;
using static PrivoNo.Utils.DynamicTypeUtils;


namespace PrivoNo.DataModels
{
    public class CalculatedHydraulicValveDto
    {
        public int ID { get; set; }
        public RoundDimensionsStructure Dimensions { get; set; }
        public double VolumeFlow { get; set; }
        public double PressureDrop { get; set; }
        public double PressureEnd { get; set; }
        public double PressureDropToPairedValve { get; set; }
        public double HeatingPower { get; set; }
        public double CoolingPower { get; set; }
        public double Temp { get; set; }
        public double kv { get; set; }
        public string SettingLabel { get; set; }
        public string SeriaName { get; set; }
        public string ValveType { get; set; }
        public bool IsCriticalPathValve { get; set; }
        public int OriginalID { get; set; }
        public bool IsCollectorPart { get; set; }
        public int OutputNumber { get; set; }
        public int SystemId { get; set; }

        /// <summary>
        /// Fields are read by name at run time, so the source object's member names must match
        /// these property names.
        /// </summary>
        public CalculatedHydraulicValveDto(dynamic obj)
        {
            // A null source leaves every property at its type default, so OriginalID and SystemId
            // stay 0 rather than -1, and strings and Dimensions stay null.
            if(obj == null) return;

            // ID has no fallback, so a null ID cannot be converted to int and the constructor
            // fails.
            ID = obj.ID;
            VolumeFlow = obj.VolumeFlow ?? 0;
            PressureDrop = obj.PressureDrop ?? 0;
            PressureEnd = obj.PressureEnd ?? 0;
            PressureDropToPairedValve = obj.PressureDropToPairedValve ?? 0;
            HeatingPower = obj.HeatingPower ?? 0;
            CoolingPower = obj.CoolingPower ?? 0;
            Temp = obj.Temp ?? 0;
            kv = obj.kv ?? 0;
            SettingLabel = obj.SettingLabel ?? "";
            SeriaName = obj.SeriaName ?? "";
            ValveType = obj.ValveType ?? "";
            IsCriticalPathValve = obj.IsCriticalPathValve ?? false;
            OriginalID = obj.OriginalID ?? -1;
            SystemId = obj.SystemId ?? -1;
            IsCollectorPart = obj.IsCollectorPart ?? false;
            // -100 is the default here, while OriginalID and SystemId use -1.
            OutputNumber = obj.OutputNumber ?? -100;
            Dimensions = (RoundDimensionsStructure)GetDimensionsProperty(obj.Dimensions);
        }
    }
}
