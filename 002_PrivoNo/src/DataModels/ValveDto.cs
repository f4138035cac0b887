/*
 * JSON shape for a valve. Properties without attributes use their own names as keys.
 */
using Newtonsoft.Json;

namespace PrivoNo.DataModels
{
	public class ValveDto : BaseElementDto
	{
		public string ValveType { get; set; }
		public string ValveSeries { get; set; }
		public int CompanyId { get; set; }
		public bool UseFixedSeria { get; set; }
		public bool IsPairedValve { get; set; }
		public bool IsCollectorPart { get; set; }
		public int OutputNumber { get; set; }
		/// <summary>
		/// Has no Ignore setting, so an unset value is written as null.
		/// </summary>
		public double? PressureDropToPairedValve { get; set; }
		/// <summary>
		/// Omitted from the JSON entirely while it is null.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? BranchIndex { get; set; } = null;

		[JsonConstructor]
		public ValveDto() { }
	}
}
