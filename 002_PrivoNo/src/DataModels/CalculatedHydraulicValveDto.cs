/*
 * Builds a flat record of one computed hydraulic valve from a dynamically typed source, copying
 * each value and putting a fallback in place of every null except ID and Dimensions.
 */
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
        /// A null source returns at once, so the properties keep their type defaults (zeros, false,
        /// null strings) rather than the fallbacks assigned below.
        /// </summary>
        public CalculatedHydraulicValveDto(dynamic source)
        {
            if(source == null) return;

            // ID has no fallback, so the source must supply a value that converts to int.
            ID = source.ID;
            VolumeFlow = source.VolumeFlow ?? 0;
            PressureDrop = source.PressureDrop ?? 0;
            PressureEnd = source.PressureEnd ?? 0;
            PressureDropToPairedValve = source.PressureDropToPairedValve ?? 0;
            HeatingPower = source.HeatingPower ?? 0;
            CoolingPower = source.CoolingPower ?? 0;
            Temp = source.Temp ?? 0;
            kv = source.kv ?? 0;
            SettingLabel = source.SettingLabel ?? "";
            SeriaName = source.SeriaName ?? "";
            ValveType = source.ValveType ?? "";
            IsCriticalPathValve = source.IsCriticalPathValve ?? false;
            // OriginalID and SystemId fall back to -1 and OutputNumber to -100, which keeps a
            // missing value apart from a real zero.
            OriginalID = source.OriginalID ?? -1;
            SystemId = source.SystemId ?? -1;
            IsCollectorPart = source.IsCollectorPart ?? false;
            OutputNumber = source.OutputNumber ?? -100;
            // The helper's result is cast to RoundDimensionsStructure, so it must return that type
            // for this line to succeed.
            Dimensions = (RoundDimensionsStructure)GetDimensionsProperty(source.Dimensions);
        }
    }
}
