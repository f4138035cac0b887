/*
 * Builds the JSON request for radiator recalculation from the mechanical equipment instances of a
 * Revit document. Each element is wrapped as a CloudElement and goes through a chain of checks: it
 * must be a heating terminal, must not be flagged to skip recalculation, and must have a
 * calculation id and both coolant temperatures. Only then are its parameters turned into one JSON
 * object. Elements that fail a check or throw are left out. The collected objects go into a
 * "radiators" array, and an empty result raises a KnownErrorException carrying user guidance
 * instead of returning an empty request.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrivoNo.DB;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.Settings;

namespace PrivoNo.EngineeringSystems.Calculation
{
	internal class RadiatorsCalculator
	{
		private readonly Document _revitDocument;

		/// <summary>
		/// Private, because callers go through the static CollectDataToSend, which creates one
		/// instance bound to the given document per call.
		/// </summary>
		private RadiatorsCalculator(Document document)
		{
			_revitDocument = document;
		}

		public static JObject CollectDataToSend(Document document)
		{
			RadiatorsCalculator calculator = new RadiatorsCalculator(document);
			return calculator.CollectDataToSend();
		}

		private JObject CollectDataToSend()
		{
			JObject json = new JObject();

			var radiatorsArray = new JArray();
			// Only instances, not element types, of the mechanical equipment category are
			// examined. Radiators are picked out later by their equipment-type parameter.
			List<Element> mechanicalEquipment = (new FilteredElementCollector(_revitDocument))
				.WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment))
				.WhereElementIsNotElementType()
				.ToList();

			foreach (Element element in mechanicalEquipment)
			{
				// Any exception from a single element only drops that element, so the rest are
				// still collected.
				try
				{
					var radiatorData = TryExtractRadiatorData(element);
					if (radiatorData != null)
					{
						radiatorsArray.Add(radiatorData);
					}
				}
				catch
				{
				}
			}

			// Reached when no element passed every check, including when the category holds no
			// instances at all.
			if (radiatorsArray.Count == 0)
			{
				throw new KnownErrorException(
					"Нет радиаторов для пересчета.",
					"Проверьте, что у радиаторов не отмечен параметр '" + PrivoNo.Resources.Parameters.HCP_EQUIPMENT_DONT_AUTO_RECALCULATE + "' и радиаторы рассчитаны, и выгружены из библиотеки плагина Альфа.");
			}

			json.Add("radiators", radiatorsArray);
			return json;
		}

		private static JObject TryExtractRadiatorData(Element element)
		{
			CloudElement cloudElement;
			try
			{
				// An element whose wrapping throws ArgumentException is skipped rather than
				// aborting the whole collection.
				cloudElement = new CloudElement(element, null);
			}
			catch (System.ArgumentException)
			{
				return null;
			}

			if (!IsValidHeatingTerminal(cloudElement))
			{
				return null;
			}

			if (ShouldSkipRecalculation(cloudElement))
			{
				return null;
			}

			var basicParams = ExtractBasicParameters(cloudElement);
			if (!HasValidBasicParameters(basicParams))
			{
				return null;
			}

			return BuildRadiatorObject(cloudElement, basicParams);
		}

		/// <summary>
		/// Only an element whose equipment-type parameter exists and equals exactly
		/// ET_HEATING_HEATING_TERMINAL counts as a radiator.
		/// </summary>
		private static bool IsValidHeatingTerminal(CloudElement cloudElement)
		{
			return cloudElement.TryGetParameter(
					PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_TYPE,
					out DictCloudParameter equipmentTypeParam)
				&& equipmentTypeParam.Value.AsText == "ET_HEATING_HEATING_TERMINAL";
		}

		private static bool ShouldSkipRecalculation(CloudElement cloudElement)
		{
			// When the element lacks the skip-recalculation parameter it is recalculated. When it
			// has the parameter, its boolean value decides.
			if (!cloudElement.TryGetParameter(
					PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_DONT_AUTO_RECALCULATE,
					out DictCloudParameter dontAutoRecalcParam))
			{
				return false;
			}

			return cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_DONT_AUTO_RECALCULATE).Value.AsBool;
		}

		private static BasicParameters ExtractBasicParameters(CloudElement cloudElement)
		{
			// The id, both temperatures and the power reserve are read with GetParameter directly.
			// The remaining values below use TryGetParameter with fallbacks.
			var basicParams = new BasicParameters
			{
				Id = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_CALCULATION_ID).Value.AsText,
				InletTemp = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_INLET_COOLANT_TEMP).ConvertRevitInternalValueToDoubleValue(),
				OutletTemp = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_OUTLET_COOLANT_TEMP).ConvertRevitInternalValueToDoubleValue(),
				HeatingPowerReserve = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_HEATING_POWER_RESERVE).Value.AsInt
			};

			if (cloudElement.TryGetParameter(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_HEATING_POWER_PERCENT, out DictCloudParameter requiredPowerPercentParam) &&
				cloudElement.TryGetParameter(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_HEATING_POWER, out DictCloudParameter requiredPowerParam))
			{
				// Set only when both parameters exist, as a percentage of the spatial element's
				// required power. For example, 80 and 1500 give 80 * 1500 / 100 = 1200. Otherwise
				// RequiredPower stays at 0.
				basicParams.RequiredPower = requiredPowerPercentParam.Value.AsDouble *
											requiredPowerParam.ConvertRevitInternalValueToDoubleValue() / 100;
			}

			// A missing room temperature parameter falls back to 22.0, a missing connection type
			// to 0, and missing series or model text to an empty string.
			basicParams.RoomTemperature = cloudElement.TryGetParameter(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_ROOM_TEMPERATURE, out DictCloudParameter roomTempParam)
				? roomTempParam.ConvertRevitInternalValueToDoubleValue()
				: 22.0;

			basicParams.ConnectionType = cloudElement.TryGetParameter(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_CONNECTION_TYPE, out DictCloudParameter connectionTypeParam)
				? connectionTypeParam.Value.AsInt
				: 0;

			basicParams.Seria = cloudElement.TryGetParameter(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_SERIES, out DictCloudParameter seriesParam)
				? seriesParam.Value.AsText
				: string.Empty;

			basicParams.ModelTypes = cloudElement.TryGetParameter(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_MODEL_TYPE, out DictCloudParameter modelsParam)
				? modelsParam.Value.AsText
				: string.Empty;

			return basicParams;
		}

		private static bool HasValidBasicParameters(BasicParameters basicParams)
		{
			// An element counts as calculated only with a non-empty calculation id and both
			// coolant temperatures above Constants.EPS. A temperature of zero or below is treated
			// as unset.
			return !string.IsNullOrEmpty(basicParams.Id) &&
				   basicParams.InletTemp > Constants.EPS &&
				   basicParams.OutletTemp > Constants.EPS;
		}

		private static JObject BuildRadiatorObject(CloudElement cloudElement, BasicParameters basicParams)
		{
			// These property names form the request contract. Note that "radiatorType" carries the
			// model type text.
			var radiator = new JObject
			{
				{ "id", cloudElement.Id },
				{ "uniqueId", cloudElement.Element.UniqueId },
				{ "calcId", basicParams.Id },
				{ "waterInletTemp", basicParams.InletTemp },
				{ "waterOutletTemp", basicParams.OutletTemp },
				{ "requiredPower", basicParams.RequiredPower },
				{ "heatingPowerReserve", basicParams.HeatingPowerReserve },
				{ "roomTemperature", basicParams.RoomTemperature },
				{ "connectionType", basicParams.ConnectionType },
				{ "radiatorType", basicParams.ModelTypes },
				{ "series", basicParams.Seria }
			};

			AddDimensionParameters(cloudElement, radiator);
			return radiator;
		}

		private static void AddDimensionParameters(CloudElement cloudElement, JObject radiator)
		{
			// Each tuple pairs a dimension parameter with its JSON name. A missing parameter is
			// sent as 0.0, so all six dimension keys appear on every radiator object.
			var dimensionParams = new[]
			{
				(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_MIN_LENGTH, "minLength"),
				(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_MAX_LENGTH, "maxLength"),
				(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_MIN_DEPTH, "minDepth"),
				(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_MAX_DEPTH, "maxDepth"),
				(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_MIN_HEIGHT, "minHeight"),
				(PrivoNo.Parameters.CloudParameters.HCP_EQUIPMENT_MAX_HEIGHT, "maxHeight")
			};

			foreach (var (paramDef, jsonPropertyName) in dimensionParams)
			{
				double value = 0.0;
				if (cloudElement.TryGetParameter(paramDef, out DictCloudParameter param))
				{
					value = param.ConvertRevitInternalValueToDoubleValue();
				}
				radiator.Add(jsonPropertyName, value);
			}
		}

		/// <summary>
		/// Holds the values gathered by ExtractBasicParameters until BuildRadiatorObject turns them
		/// into JSON.
		/// </summary>
		private sealed class BasicParameters
		{
			public string Id { get; set; }
			public double InletTemp { get; set; }
			public double OutletTemp { get; set; }
			public int HeatingPowerReserve { get; set; }
			public double RequiredPower { get; set; }
			public double RoomTemperature { get; set; }
			public int ConnectionType { get; set; }
			public string ModelTypes { get; set; }
			public string Seria { get; set; }
		}
	}
}
