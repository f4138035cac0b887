/*
 * Writes calculation settings into the inherited JSON document and links elements found in it.
 * Each numeric setter stores its value as an en-US string, so the decimal separator is a dot
 * whatever the machine culture. The valve setters match array entries by ID and edit those entries
 * in place. ConnectWithOutputElementBySystem uses TryGetElementById to refuse a link between
 * elements of different non-zero systems, then records the link in IDWithOutputElement.
 * GetNextNegativeId hands out falling negative IDs from a counter that can be seeded through
 * GlobalNegativeId.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public class HydronicSystemCalculator : EngineeringSystemCalculator
    {
        /// <summary>
        /// Counter behind GetNextNegativeId; a value set through GlobalNegativeId becomes the
        /// starting point for the next ID.
        /// </summary>
        private int _globalNegativeId;
        public int GlobalNegativeId { get => _globalNegativeId; set => _globalNegativeId = value; }

        /// <summary>
        /// Pre-decrements before returning, so from a counter of 0 the calls yield -1, then -2, and
        /// so on, and the starting value itself is never returned.
        /// </summary>
        public int GetNextNegativeId()
        {
            return --_globalNegativeId;
        }

        public void SetFluidInletTemp(double FluidInletTemp)
        {
            JSON.FluidInletTemp = Convert.ToString(FluidInletTemp, CultureInfo.GetCultureInfo("en-US"));
        }

        public void SetFluidOutletTemp(double FluidOutletTemp)
        {
            JSON.FluidOutletTemp = Convert.ToString(FluidOutletTemp, CultureInfo.GetCultureInfo("en-US"));
        }

        public void SetMinimalPressureDropOnCheckValves(double MinimalPressureDropOnCheckValves)
        {
            JSON.MinimalPressureDropOnCheckValves = Convert.ToString(MinimalPressureDropOnCheckValves, CultureInfo.GetCultureInfo("en-US"));
        }

        public void SetMinimalPressureDropOnDPressureRegulatingValves(double MinimalPressureDropOnDPressureRegulatingValves)
        {
            JSON.MinimalPressureDropOnDPressureRegulatingValves = Convert.ToString(MinimalPressureDropOnDPressureRegulatingValves, CultureInfo.GetCultureInfo("en-US"));
        }

        public void SetMinimalPressureDropOnThermostaticValves(double MinimalPressureDropOnThermostaticValves)
        {
            JSON.MinimalPressureDropOnThermostaticValves = Convert.ToString(MinimalPressureDropOnThermostaticValves, CultureInfo.GetCultureInfo("en-US"));
        }

        public void SetRadiatorMode(RadiatorMode RadiatorMode)
        {
            // The enum is stored as its integer value in text, not as its name.
            JSON.RadiatorMode = Convert.ToString((int)RadiatorMode);
        }

        public void SetBalancingDelta()
        {
            JSON.BalancingDelta = Convert.ToString(20d);
        }

        public void SetFluidValues(FluidSettingsModel model)
        {
            // Appends to three parallel lists, so index i in each list comes from the same
            // setting. Existing entries are kept, so a second call adds the rows again.
            foreach (FluidSettingModel fluidSettingModel in model.FluidSettings)
            {
                JSON.TemperatureValues.Add(Convert.ToString(fluidSettingModel.Temperature, CultureInfo.GetCultureInfo("en-US")));
                JSON.DensityValues.Add(Convert.ToString(fluidSettingModel.Density, CultureInfo.GetCultureInfo("en-US")));
                JSON.ViscosityValues.Add(Convert.ToString(fluidSettingModel.Viscosity, CultureInfo.GetCultureInfo("en-US")));
            }
        }

        public void SetPressureDropToPairedValve(int ValveID, double PressureDropToPairedValve)
        {
            // Every valve whose ID matches is updated, not only the first. The number is stored as
            // a double rather than as a culture-formatted string.
            foreach (dynamic valve in JSON.Valves)
            {
                if ((int)valve.ID == ValveID)
                {
                    valve.PressureDropToPairedValve = PressureDropToPairedValve;
                }
            }
        }

        public void SetValveSeria(int ValveID, string SeriaName)
        {
            foreach (dynamic valve in JSON.Valves)
            {
                if ((int)valve.ID == ValveID) 
                {
                    valve.SeriaName = SeriaName;
                }
            }

            // The same ID is also looked up among the regulating terminal heat exchangers, so one
            // call can set the series on entries in both lists.
            foreach (dynamic RTHE in JSON.RegulatingTerminalHeatExchangers)
            {
                if ((int)RTHE.ID == ValveID)
                {
                    RTHE.SeriaName = SeriaName;
                }
            }
        }

        public void ConnectWithOutputElementBySystem(int elementId, int outputElementID)
        {
            // Получаем SystemId для обоих элементов
            JObject element, outputElement;
            // The link is refused only if both elements are found, both carry SystemId and both
            // IDs are non-zero and differ. int.Parse throws if a SystemId is not integer text.
            if (TryGetElementById(outputElementID, out outputElement) &&
                TryGetElementById(elementId, out element) &&
                outputElement.TryGetValue("SystemId", out var outputSystemIdToken) &&
                element.TryGetValue("SystemId", out var systemIdToken))
            {
                int systemId = int.Parse(systemIdToken.ToString());
                int outputSystemId = int.Parse(outputSystemIdToken.ToString());

                // Example: SystemIds 3 and 5 return without linking; 0 and 5, or 3 and 3, fall
                // through and link.
                if (systemId != 0 && outputSystemId != 0 && systemId != outputSystemId)
                {
                    return;
                }
            }

            if (!IDWithOutputElement.ContainsKey(elementId))
            {
                IDWithOutputElement[elementId] = new List<int>();
            }

            // Outputs are appended without a duplicate check, so linking the same pair twice lists
            // that output twice.
            IDWithOutputElement[elementId].Add(outputElementID);
        }

        public bool TryGetElementById(int id, out JObject element)
        {
            element = null;

            // Получаем все элементы по ID
            var elements = GetAllElementsById(id);
            if (elements.Length == 0)
                return false;

            // If several arrays hold the same ID, the first match in property order is returned.
            element = elements[0];  // Берем первый элемент, так как ожидаем одно значение
            return true;
        }

        private JObject[] GetAllElementsById(int id)
        {
            var result = new List<JObject>();

            // Проверяем, что JSON является объектом, а не массивом
            if (!(JSON is JObject obj))
            {
                return result.ToArray();
            }

            // Проходим по каждому свойству объекта
            foreach (var property in obj.Properties().Where(p => p.Value is JArray))
            {
                JArray items = (JArray)property.Value;

                // Ищем элементы с нужным ID
                foreach (JObject item in items.Where(t => t is JObject))
                {
                    var idToken = item["ID"];

                    // Проверяем типы данных перед доступом
                    if (idToken != null && idToken.Type == JTokenType.String && int.TryParse(idToken.Value<string>(), out int idValue))
                    {
                        // Если значение ID совпадает с искомым
                        if (idValue == id)
                        {
                            result.Add(item);
                        }
                    }
                }
            }

            return result.ToArray();
        }
    }
}
