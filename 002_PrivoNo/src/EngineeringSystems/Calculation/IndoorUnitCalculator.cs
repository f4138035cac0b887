/*
 * Collects VRF indoor units from the Revit document into a JSON object for recalculation. The
 * static CollectDataToSend wraps the document in a short-lived instance, which scans every
 * mechanical equipment instance. It keeps indoor units not excluded from automatic recalculation
 * that have non-empty calculation data and a positive required cooling power, writing one object
 * per unit under "indoorUnits".
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;

using PrivoNo.DB;
using PrivoNo.Equipment;
using PrivoNo.Parameters;
using PrivoNo.Library.Exceptions;
using PrivoNo.Settings;

namespace PrivoNo.EngineeringSystems.Calculation
{
	internal class IndoorUnitCalculator
	{
		private Document _RevitDocument;

		private IndoorUnitCalculator(Document document)
		{
			_RevitDocument = document;
		}

		public static JObject CollectDataToSend(Document document)
		{
			IndoorUnitCalculator calculator = new IndoorUnitCalculator(document);
			return calculator.CollectDataToSend();
		}

		private JObject CollectDataToSend()
		{
			JObject result = new JObject();
			JArray indoorUnits = new JArray();

			List<Element> elements = new FilteredElementCollector(_RevitDocument).WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment)).WhereElementIsNotElementType().ToList();
			foreach (Element element in elements)
			{
				// Any exception while reading an element, such as dereferencing Value of a missing
				// parameter, skips only that element.
				try
				{
					CloudElement ce = new CloudElement(element);
					if (ce == null)
					{
						continue;
					}

					if (ce.GetParameter(CloudParameters.HCP_EQUIPMENT_TYPE).Value.AsText != EquipmentTypes.ET_VRF_INDOOR_UNIT.ToString())
					{
						continue;
					}

					// Units flagged to be left alone are not sent.
					if (ce.GetParameter(CloudParameters.HCP_EQUIPMENT_DONT_AUTO_RECALCULATE).Value.AsBool)
					{
						continue;
					}

					string calculationData = ce.GetParameter(CloudParameters.HCP_EQUIPMENT_CALCULATION_DATA).Value.AsText;
					int upperCoolingPowerDeviationPercent = ce.GetParameter(CloudParameters.HCP_UPPER_COOLING_POWER_DEVIATION_PERCENT).Value.AsInt;
					int lowerCoolingPowerDeviationPercent = ce.GetParameter(CloudParameters.HCP_LOWER_COOLING_POWER_DEVIATION_PERCENT).Value.AsInt;
					double coolingPower = 0.0;
					// Cooling power is a percentage of the spatial element's required cooling
					// power: 80 percent of 5.0 gives 4.0. If either parameter is absent, the power
					// stays 0 and the unit is dropped below.
					if (ce.GetParameter(CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER_PERCENT) != null &&
						ce.GetParameter(CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER) != null)
					{
						coolingPower = ce.GetParameter(CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER_PERCENT).Value.AsDouble *
										ce.GetParameter(CloudParameters.HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER).ConvertRevitInternalValueToDoubleValue() / 100.0;
					}
					if (calculationData != "" && coolingPower > Constants.EPS)
					{
						JObject indoorUnit = new JObject();
						indoorUnit.Add("id", ce.Id);
						indoorUnit.Add("uniqueId", ce.Element.UniqueId);
						indoorUnit.Add("data", calculationData);
						indoorUnit.Add("upperCoolingPowerDeviationPercent", upperCoolingPowerDeviationPercent);
						indoorUnit.Add("lowerCoolingPowerDeviationPercent", lowerCoolingPowerDeviationPercent);
						indoorUnit.Add("coolingPower", coolingPower);
						indoorUnits.Add(indoorUnit);
					}
				}
				catch
				{
					continue;
				}
			}

			// An empty result becomes a known error with a hint instead of an empty list.
			if (indoorUnits.Count == 0)
			{
				throw new KnownErrorException("Нет внутренних блоков для пересчета.", "Проверьте, что внутренние блоки рассчитаны и выгружены из библиотеки плагина Северный Бриз.");
			}

			result.Add("indoorUnits", indoorUnits);

			return result;
		}
	}
}
