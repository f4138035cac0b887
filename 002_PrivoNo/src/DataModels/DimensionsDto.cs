/*
 * Carries section dimensions for JSON as either a width and height or three diameters, each
 * nullable. The converting constructor fills one of those groups from a DimensionsStructure.
 * GetDynamicData then builds a JObject that holds only the values that are set, under the same
 * keys the attributes use.
 */
using PrivoNo.EngineeringSystems.Calculation;

namespace PrivoNo.DataModels
{
	public class DimensionsDto
	{
		/// <summary>
		/// Ignore drops null values on serialization, so an unset dimension leaves no key rather
		/// than a null.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("d_nominal", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public double? DiameterNominal { get; set; }
		[Newtonsoft.Json.JsonProperty("d_internal", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public double? DiameterInternal { get; set; }
		[Newtonsoft.Json.JsonProperty("d_external", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public double? DiameterExternal { get; set; }
		[Newtonsoft.Json.JsonProperty("width", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public double? Width { get; set; }
		[Newtonsoft.Json.JsonProperty("height", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public double? Height { get; set; }

		public DimensionsDto() { }

		/// <summary>
		/// A rectangular section sets Width and Height and returns early. A round section sets the
		/// three diameters. Any other subtype, or null, leaves all five values null.
		/// </summary>
		public DimensionsDto(DimensionsStructure dimension)
		{
			// Проверяем, является ли dimension прямоугольным сечением
			if (dimension is RectangularDimensionsStructure rectangularDimension)
			{
				Width = rectangularDimension.Width;
				Height = rectangularDimension.Height;
				return;
			}
			// Проверяем, является ли dimension круглым сечением
			if (dimension is RoundDimensionsStructure roundDimension)
			{
				DiameterNominal = roundDimension.DiameterNominal;
				DiameterInternal = roundDimension.DiameterInternal;
				DiameterExternal = roundDimension.DiameterExternal;
			}
		}

		/// <summary>
		/// For example, Width 300 and Height 150 with no diameters give {"width": 300.0, "height":
		/// 150.0}. Each dynamic member assignment adds one property to the JObject.
		/// </summary>
		public dynamic GetDynamicData()
		{
			dynamic data = new Newtonsoft.Json.Linq.JObject();
			if (this.DiameterNominal.HasValue)
			{
				data.d_nominal = this.DiameterNominal.Value;
			}
			if (this.DiameterExternal.HasValue)
			{
				data.d_external = this.DiameterExternal.Value;
			}
			if (this.DiameterInternal.HasValue)
			{
				data.d_internal = this.DiameterInternal.Value;
			}
			if (this.Width.HasValue)
			{
				data.width = this.Width.Value;
			}
			if (this.Height.HasValue)
			{
				data.height = this.Height.Value;
			}
			return data;
		}
	}
}
