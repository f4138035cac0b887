/*
 * JSON shape for a circular bend.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PrivoNo.DataModels
{
	public class CircularBendDto : BaseElementDto
	{
		[JsonProperty(PropertyName = "UseFixedSeria")] public bool UseFixedSeria { get; set; }
		/// <summary>
		/// Kms is 1 when the JSON has no "KMS" key.
		/// </summary>
		[JsonProperty(PropertyName = "KMS")] public double Kms { get; set; } = 1;
		/// <summary>
		/// Ends starts as an empty list, so it is non-null when the JSON omits it.
		/// </summary>
		[JsonProperty(PropertyName = "Ends")] public List<FittingEndDto> Ends { get; set; } = new List<FittingEndDto>();
	}
}
