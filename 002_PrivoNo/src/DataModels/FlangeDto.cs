/*
 * JSON shape for a flange. It holds a length, separate input and output dimensions, and a
 * fixed-series flag.
 */
using Newtonsoft.Json;

namespace PrivoNo.DataModels
{
	public class FlangeDto : BaseElementDto
	{
		[JsonProperty(PropertyName = "Length")] public double Length { get; set; }
		[JsonProperty(PropertyName = "InputDimensions")] public DimensionsDto InputDimensions { get; set; }
		[JsonProperty(PropertyName = "OutputDimensions")] public DimensionsDto OutputDimensions { get; set; }
		[JsonProperty(PropertyName = "UseFixedSeria")] public bool UseFixedSeria { get; set; }
	}
}
