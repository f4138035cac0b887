/*
 * JSON shape for a collector manifold with a single dimensions object.
 */
using Newtonsoft.Json;
using PrivoNo.EngineeringSystems.Calculation;

namespace PrivoNo.DataModels
{
	public class CollectorManifoldDto : AdditionalElementDto
	{
		/// <summary>
		/// Serialized under "MainDimension", not under the property name.
		/// </summary>
		[JsonProperty(PropertyName = "MainDimension")] public DimensionsDto Dimension { get; set; }
	}
}
