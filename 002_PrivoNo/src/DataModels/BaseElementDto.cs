/*
 * Defines the common JSON fields for exchanged elements, with identifiers serialized under "ID"
 * and "OriginalID", plus a system id and outputs.
 */
using System;
using Newtonsoft.Json;

namespace PrivoNo.DataModels
{
    public class BaseElementDto
    {
        [JsonProperty("ID")]
        public int Id { get; set; }

        public int SystemId { get; set; }
        
        [JsonProperty("OriginalID")]
        public int? OriginalId { get; set; }

        
        /// <summary>
        /// Outputs defaults to an empty array, so a new instance does not start with a null.
        /// </summary>
        public OutputElementDto[] Outputs { get; set; } = Array.Empty<OutputElementDto>();
    }
}
