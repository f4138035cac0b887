/*
 * Defines an abstract JSON base for heat exchangers that adds volume flow, DP, heating and cooling
 * power, a temperature difference and a string output element reference.
 */
using Newtonsoft.Json;

namespace PrivoNo.DataModels
{
    public abstract class BaseHeatExchangerDto : BaseElementDto
    {
        public double VolumeFlow { get; set; }
        public double DP { get; set; }

        public double HeatingPower { get; set; }
        public double CoolingPower { get; set; }

        public string OutputElementID { get; set; }

        public double DeltaTemperature { get; set; }
    }
}
