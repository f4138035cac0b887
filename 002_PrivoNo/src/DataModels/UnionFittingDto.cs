/*
 * JSON shape for a union fitting.
 */
using Newtonsoft.Json;

namespace PrivoNo.DataModels
{
	public class UnionFittingDto : BaseElementDto
	{
		[JsonProperty(PropertyName = "Length")] public double Length { get; set; }
		/// <summary>
		/// Serialized under "InputDimensions", not "Dimensions".
		/// </summary>
		[JsonProperty(PropertyName = "InputDimensions")] public DimensionsDto Dimensions { get; set; }
		[JsonProperty(PropertyName = "UseFixedSeria")] public bool UseFixedSeria { get; set; }
		/// <summary>
		/// Kms is 1 when the JSON has no "KMS" key.
		/// </summary>
		[JsonProperty(PropertyName = "KMS")] public double Kms { get; set; } = 1;
	}
}
