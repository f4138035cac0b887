/*
 * Turns heating terminal units and fan coils of a Revit model into JSON entries for a hydronic
 * calculation. CanHandle accepts an element only when it is a family instance in the mechanical
 * equipment category whose equipment type is a heating terminal or a fan coil. Handle reads
 * pressure loss, heating and cooling power, volume flow and temperature difference from the
 * element's cloud parameters. It then picks a plain or a flow-regulated record and passes it to
 * one of two flush methods. Each flush method appends a JObject to the calculator's JSON list and
 * records the element as the calculator's LastCreatedElementId.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Newtonsoft.Json.Linq;
using PrivoNo.DB;
using PrivoNo.Equipment;
using PrivoNo.Parameters;
using PrivoNo.Utils;
using RadiatorDto = PrivoNo.DataModels.TerminalHeatExchangerDto;
using RegulatingRadiatorDto = PrivoNo.DataModels.RegulatingTerminalHeatExchangerDto;
using Resources = PrivoNo.Resources;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    /// <summary>
    /// Обработчик элементов класса <see cref="CloudElement"/>, хранящих экземпляры семейств конечных приборов отопления и фанкойлов исходной модели.
    /// </summary>
    public class TerminalHandler : ElementHandlerBase
    {
        /// <summary>
        /// Возвращает признак того, является ли обрабатываемый элемент конечным прибором отопления или охлаждения.
        /// </summary>
        /// <param name="context">Обрабатываемый элемент.</param>
        /// <returns> <c>true</c> - если является, <c>false</c> - если нет.</returns>
        public override bool CanHandle(ElementHandlerContext context)
        {
            return IsTerminalEquipment(context.CloudElement);
        }

        /// <summary>
        /// Обрабатывает переданный элемент в зависимости от типа системы.
        /// </summary>
        /// <param name="context">Обрабатываемый элемент с информацией о системе.</param>
        /// <returns>Результат обработки, выполненной для переданного элементы.</returns>
        public override ElementHandlerResult Handle(ElementHandlerContext context)
        {
            // During an inverse pass, a terminal whose connectors are not all on this system's
            // piping type adds no JSON entry; only the calculator's LastCreatedElementId moves to
            // it. IsOnePipeTerminal runs only when Inverse is true, because && stops at a false
            // left side.
            if (context.Inverse && !IsOnePipeTerminal(context.CloudElement.FamilyInstance, context.System))
            {
                context.HydronicSystem.Calculator.LastCreatedElementId = context.CloudElement.Id;
                return ElementHandlerResult.SuccessResult();
            }
            // GetParameter is used rather than TryGetParameter, so this parameter must be present;
            // the value is converted to pascals.
            double dp = context.CloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).ConvertValueTo(UnitConversionUtils.Pascals);

            // A zero or negative loss only adds a warning carrying the element id; the value is
            // still sent to the calculator unchanged.
            if (Comparers.IsLessOrEqual(dp, 0))
            {
                context.HydronicSystem.Warnings.Add(string.Format(Resources.Warnings.EquipmentPressureLossNotSet, context.CloudElement.Id));
            }

            // Heating and cooling power stay 0 when their parameter is absent, so a fan coil
            // without a heating value still gets an entry; the out variable cp is reused for both
            // reads.
            double heatingPower = 0;

            if (context.CloudElement.TryGetParameter(CloudParameters.HCP_EQUIPMENT_HEATING_POWER, out DictCloudParameter cp))
            {
                heatingPower = cp.ConvertValueTo(UnitConversionUtils.Watts);
            }

            double coolingPower = 0;

            if (context.CloudElement.TryGetParameter(CloudParameters.HCP_EQUIPMENT_COOLING_POWER, out cp))
            {
                coolingPower = cp.ConvertValueTo(UnitConversionUtils.Watts);
            }

            // Volume flow must be present as well and is converted to cubic metres per second.
            double volumeFlow = context.CloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW).ConvertValueTo(UnitConversionUtils.CubicMetersPerSecond);

            // The system-wide temperature difference takes priority over values on the element
            // itself.
            double deltaTemperature = context.HydronicSystem.SystemTemperatureDelta;

            // The element's own temperatures are used only when the system value is zero and both
            // inlet and outlet parameters exist; if either is missing the difference stays 0. For
            // example, inlet 80 and outlet 60 give 20. The raw values are subtracted without unit
            // conversion.
            if (Comparers.IsEquals(deltaTemperature, 0) &&
                context.CloudElement.TryGetParameter(CloudParameters.HCP_INLET_COOLANT_TEMP, out DictCloudParameter inletCoolantTemp) &&
                context.CloudElement.TryGetParameter(CloudParameters.HCP_OUTLET_COOLANT_TEMP, out DictCloudParameter outletCoolantTemp))
            {
                double inletTemp = inletCoolantTemp.Value.AsDouble;
                double outletTemp = outletCoolantTemp.Value.AsDouble;
                deltaTemperature = inletTemp - outletTemp;
            }

            // Only heating terminals whose flow-regulator flag is true take the regulated branch;
            // fan coils always fall to the plain record.
            if (context.CloudElement.Is(EquipmentTypes.ET_HEATING_HEATING_TERMINAL) &&
                context.CloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_WITH_FLOW_REGULATOR).Value.AsBool)
            {
                var regulatingRadiator = new RegulatingRadiatorDto
                {
                    Id = context.CloudElement.Id,
                    DP = dp,
                    HeatingPower = heatingPower,
                    CoolingPower = coolingPower,
                    VolumeFlow = volumeFlow,
                    DeltaTemperature = deltaTemperature,
                    ValveType = context.CloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SERIES).Value.AsText,
                    CID = context.CloudElement.GetCompanyIdAsString(),
                    SeriaName = context.CloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_MODEL).Value.AsText
                };

                FlushRegulatingRadiatorToCalculator(context, regulatingRadiator);
            }
            else
            {
                var radiator = new RadiatorDto
                {
                    Id = context.CloudElement.Id,
                    DP = dp,
                    HeatingPower = heatingPower,
                    CoolingPower = coolingPower,
                    VolumeFlow = volumeFlow,
                    DeltaTemperature = deltaTemperature
                };

                FlushRadiatorToCalculator(context, radiator);
            }

            return ElementHandlerResult.SuccessResult();
        }

        /// <summary>
        /// Counts the instance's connectors that belong to a piping system of the same SystemType
        /// as the given system, and returns true only when every connector matches. For example,
        /// two connectors both on a supply system give 2 of 2, so true. A supply and a return
        /// connector give 1 of 2, so false. An instance with no connectors gives 0 of 0, so true.
        /// The given system must be a PipingSystem or the cast throws. Connectors with no system,
        /// or with a non-piping system, are never counted.
        /// </summary>
        private static bool IsOnePipeTerminal(FamilyInstance instance, MEPSystem system)
        {
            var connectorManager = instance.MEPModel.ConnectorManager;
            int count = 0;

            foreach (Connector connector in connectorManager.Connectors)
            {
                if (connector.MEPSystem is PipingSystem pipingSystem
                    && pipingSystem.SystemType == ((PipingSystem)system).SystemType)
                {
                    count++;
                }
            }

            return count == connectorManager.Connectors.Size;
        }

        /// <summary>
        /// Передает переданный объект с информацией об отопительном приборе объекту расчета.
        /// </summary>
        /// <param name="radiator">Конечный прибор отопления с регулятором расхода.</param>
        /// <param name="context">Обрабатываемый элемент</param>
        private static void FlushRegulatingRadiatorToCalculator(ElementHandlerContext context, RegulatingRadiatorDto radiator)
        {
            // Numbers are written as strings in the en-US culture so the decimal separator is
            // always a dot, whatever the user's locale; DeltaTemperature is assigned as a number
            // instead.
            dynamic terminalHeatExchanger = new JObject();
            terminalHeatExchanger.ID = Convert.ToString(radiator.Id, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            terminalHeatExchanger.DP = Convert.ToString(radiator.DP, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            terminalHeatExchanger.HeatingPower = Convert.ToString(radiator.HeatingPower, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            terminalHeatExchanger.CoolingPower = Convert.ToString(radiator.CoolingPower, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            terminalHeatExchanger.VolumeFlow = Convert.ToString(radiator.VolumeFlow, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            terminalHeatExchanger.ValveType = radiator.ValveType;
            terminalHeatExchanger.CID = radiator.CID;
            terminalHeatExchanger.DeltaTemperature = radiator.DeltaTemperature;
            // Appends to the regulated list. LastCreatedElementId is set after the append, the
            // same way as in the plain flush method.
            context.HydronicSystem.Calculator.JSON.RegulatingTerminalHeatExchangers.Add(terminalHeatExchanger);
            context.HydronicSystem.Calculator.LastCreatedElementId = radiator.Id;
        }


        /// <summary>
        /// Передает переданный объект с информацией об отопительном приборе объекту расчета.
        /// </summary>
        /// <param name="radiator">Переданный элемент с информацией об отопительном приборе</param>
        /// <param name="context">Обрабатываемый элемент</param>
        private static void FlushRadiatorToCalculator(ElementHandlerContext context, RadiatorDto radiator)
        {
            // Builds the same shape as the regulated record, minus ValveType and CID.
            dynamic terminalHeatExchanger = new JObject();
            terminalHeatExchanger.ID = Convert.ToString(radiator.Id, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            terminalHeatExchanger.DP = Convert.ToString(radiator.DP, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            terminalHeatExchanger.HeatingPower = Convert.ToString(radiator.HeatingPower, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            terminalHeatExchanger.CoolingPower = Convert.ToString(radiator.CoolingPower, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            terminalHeatExchanger.VolumeFlow = Convert.ToString(radiator.VolumeFlow, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            terminalHeatExchanger.DeltaTemperature = radiator.DeltaTemperature;
            // Appends to the plain TerminalHeatExchangers list, then marks this element as the
            // calculator's last created element.
            context.HydronicSystem.Calculator.JSON.TerminalHeatExchangers.Add(terminalHeatExchanger);
            context.HydronicSystem.Calculator.LastCreatedElementId = radiator.Id;
        }


        /// <summary>
        /// All three tests must hold: family instance, mechanical equipment category and one of the
        /// two equipment types. A heating terminal in another category is rejected.
        /// </summary>
        private static bool IsTerminalEquipment(CloudElement cloudElement)
        {
            return cloudElement.IsFamilyInstance &&
                   cloudElement.CategoryId == (int)BuiltInCategory.OST_MechanicalEquipment &&
                   (cloudElement.Is(EquipmentTypes.ET_HEATING_HEATING_TERMINAL) ||
                    cloudElement.Is(EquipmentTypes.ET_CHF_FANCOIL));
        }
    }
}
