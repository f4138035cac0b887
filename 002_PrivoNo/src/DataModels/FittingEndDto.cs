/*
 * JSON shape for one end of a fitting. It holds a point, the id of the connected element, an
 * integer direction code, the end's dimensions and a FillOutputs flag.
 */
using Newtonsoft.Json;

namespace PrivoNo.DataModels
{
	public class FittingEndDto
	{
		[JsonProperty(PropertyName = "X")] public double X { get; set; }
		[JsonProperty(PropertyName = "Y")] public double Y { get; set; }
		[JsonProperty(PropertyName = "Z")] public double Z { get; set; }
		[JsonProperty(PropertyName = "C_ID")] public int ConnectedElementId { get; set; }
		/// <summary>
		/// Kept as a raw int, so any integer round-trips unchecked.
		/// </summary>
		[JsonProperty(PropertyName = "Dir")] public int FlowDirection { get; set; } //enum FlowDirection in eos
		[JsonProperty(PropertyName = "Dimensions")] public DimensionsDto Dimensions { get; set; }
		[JsonProperty(PropertyName = "FillOutputs")] public bool FillOutputs { get; set; }
	}
}
