/*
 * Stores calculation settings as strings in the shared JSON object. Double values are formatted
 * with the en-US culture, so the decimal separator is a period whatever the machine's culture.
 * Enum values are stored as their integer value in text. Each setter overwrites only its own
 * fields, so the calls can come in any order.
 */
using System;
using System.Globalization;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {
        #region JSON

        #endregion

        #region SETTERS

        public void SetMaximalTubeWidth(double MaximalTubeWidth)
        {
            // For example, 12.5 is stored as "12.5", never "12,5", even under a comma-decimal
            // culture.
            JSON.MaximalTubeWidth = Convert.ToString(MaximalTubeWidth, CultureInfo.GetCultureInfo("en-US"));
        }

        public void SetPairedValveCalculationMode(PairedElementsCalculationMethod PairedValveCalculationMode)
        {
            // The enum is converted to its number first, so the text holds something like "1"
            // rather than the member name; renumbering enum members changes the stored values.
            JSON.PairedValveCalculationMode = Convert.ToString(Convert.ToInt32(PairedValveCalculationMode));
        }

        public void SetPipeFlowDragCoefficient_CalculationMethod(PipeFlowDragCoefficient_CalculationMethod PipeFlowDragCoefficient_CalculationMethod)
        {
            JSON.PipeFlowDragCoefficient_CalculationMethod = Convert.ToString(Convert.ToInt32(PipeFlowDragCoefficient_CalculationMethod));
        }

        public void SetRoomSettings(RoomUseSettings RoomSettings)
        {
            JSON.RoomSettings = Convert.ToString(Convert.ToInt32(RoomSettings));
        }

        public void SetTemperatureMode(TemperatureMode TemperatureMode)
        {
            JSON.TemperatureMode = Convert.ToString(Convert.ToInt32(TemperatureMode));
        }

        public void SetTerminalsVolumeFlowMode(TerminalsVolumeFlowMode TerminalsVolumeFlowMode)
        {
            JSON.TerminalsVolumeFlowMode = Convert.ToString(Convert.ToInt32(TerminalsVolumeFlowMode));
        }

        /// <summary>
        /// Called with no arguments, this stores "1" and "0".
        /// </summary>
        public void SetTotalDPCorrectionCoefficients(double TotalDPCoefficient = 1, double TotalDPAdditional = 0)
        {
            JSON.TotalDPCoefficient = Convert.ToString(TotalDPCoefficient, CultureInfo.GetCultureInfo("en-US"));
            JSON.TotalDPAdditional = Convert.ToString(TotalDPAdditional, CultureInfo.GetCultureInfo("en-US"));
        }

        public void SetVolumeFlowGiven(double VolumeFLowGiven)
        {
            JSON.SystemVolumeFlow = Convert.ToString(VolumeFLowGiven, CultureInfo.GetCultureInfo("en-US"));
        }

        /// <summary>
        /// Virtual, so derived calculators can replace this; the name is stored unchanged.
        /// </summary>
        public virtual void SetSystemName(string systemName)
        {
            JSON.SystemName = systemName;
        }

        #endregion
    }
}
