/*
 * Defines a JSON data model for an additional element. It adds a collector-part flag and an
 * optional output number, type and series to the base element fields. Null optional values are
 * left out when serialized.
 */
using Newtonsoft.Json;

namespace PrivoNo.DataModels
{
    public class AdditionalElementDto : BaseElementDto
    {
        public bool IsCollectorPart { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? OutputNumber { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ElementType { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ElementSeries { get; set; }

        /// <summary>
        /// Json.NET calls this parameterless constructor when deserializing.
        /// </summary>
        [JsonConstructor]
        public AdditionalElementDto() { }
    }
}
