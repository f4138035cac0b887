/*
 * Models a heating collector as a small hydronic calculator graph: a manifold, an optional main
 * regulating valve and, on return systems, optional per-branch meters and regulating valves. The
 * connectors of the current system are split by the Z component of their direction into one main
 * connector and a group of branch connectors. Handle resets the per-call fields, builds the DTOs,
 * links each element's outputs in flow order, and only then writes the DTOs as JSON into the
 * calculator. The returned map tells the caller which of these elements each neighbouring element
 * must connect to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB.Plumbing;
using Newtonsoft.Json.Linq;
using PrivoNo.DataModels;
using PrivoNo.DB;
using PrivoNo.Equipment;
using PrivoNo.Parameters;
using Autodesk.Revit.DB;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public class HeatingCollectorHandler : ElementHandlerBase
    {
        /// <summary>
        /// Null when the main valve type parameter is blank; FillOutputConnections and the main
        /// connector mapping then fall back to the manifold.
        /// </summary>
        private ValveDto _mainRegulatingValve;
        private AdditionalElementDto _collector;
        /// <summary>
        /// On return systems each branch list holds either no entries or one per branch connector,
        /// because whether a valve is added does not depend on the branch index.
        /// </summary>
        private List<ValveDto> _branchMeters;
        private List<ValveDto> _branchesRegulatingValves;
        /// <summary>
        /// Every valve created by AddValve, in creation order; FlushDtosToCalculator writes them to
        /// the calculator's valve list.
        /// </summary>
        private List<ValveDto> _valves;
        private List<AdditionalElementDto> _additionalElements;
        /// <summary>
        /// Keys are ids of the elements beyond the collector's connectors; values are ids of the
        /// generated elements those neighbours attach to.
        /// </summary>
        private Dictionary<int, int> _connectorsIdsMap;
        private int _companyId;

        /// <summary>
        /// Accepts only pipe accessories of the heating collector type whose piping connectors all
        /// belong to the system being traced and form one main and one branch direction group.
        /// </summary>
        public override bool CanHandle(ElementHandlerContext context)
        {
            if (!IsPipeAccessory(context.CloudElement) || !context.CloudElement.Is(EquipmentTypes.ET_HEATING_COLLECTOR))
                return false;

            var connectors = context.CloudElement.FamilyInstance.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Where(IsPipingConnector).ToArray();
            var currentSystemConnectorsAmount = connectors.Where(c => IsCurrentSystemConnector(c, context.System)).ToArray().Length;

            return currentSystemConnectorsAmount == connectors.Length && CheckConnectors(connectors);
        }

        public override ElementHandlerResult Handle(ElementHandlerContext context)
        {
            // The handler instance keeps state between calls, so every field is reset here before
            // a collector is processed.
            _collector = null;
            _mainRegulatingValve = null;
            _branchMeters = new List<ValveDto>();
            _branchesRegulatingValves = new List<ValveDto>();
            _valves = new List<ValveDto>();
            _additionalElements = new List<AdditionalElementDto>();
            _connectorsIdsMap = new Dictionary<int, int>();
            _companyId = context.CloudElement.GetParameter(CloudParameters.HCP_COMPANYID).Value.AsInt;
            // Connectors are grouped by the exact Z of their normalized direction, matching the
            // grouping in CheckConnectors, so the single-connector and multi-connector groups
            // found below exist for anything CanHandle accepted; otherwise First throws.
            var groupedConnectors = context.CloudElement.FamilyInstance.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Where(IsPipingConnector)
                .Where(c => IsCurrentSystemConnector(c, context.System)).ToArray().GroupBy(c => c.CoordinateSystem.BasisZ.Normalize().Z).ToArray();
            var mainConnector = groupedConnectors.First(cg => cg.Count() == 1).First();
            // Branch order follows distance from the main connector, and the resulting index i
            // maps to branch number i+1, meter i and regulating valve i in FillOutputConnections.
            var branchesConnectors = groupedConnectors.First(cg => cg.Skip(1).Any()).OrderBy(c => c.Origin.DistanceTo(mainConnector.Origin)).ToArray();
            AddMainCollectorData(context);
            // Branch meters and regulating valves are only created on non-supply (return) systems;
            // supply collectors get at most the main valve and the manifold.
            if (!IsSupplySystem(context.System))
                for (int i = 0; i < branchesConnectors.Length; i++)
                {
                    AddBranchesElementsData(context, i+1);
                }

            FillOutputConnections(context, branchesConnectors, mainConnector);
            FlushDtosToCalculator(context);

            return new CollectorHandlerResult()
            {
                SkipElement = false,
                Success = true,
                ConnectorsIdsMap = _connectorsIdsMap
            };
        }

        /// <summary>
        /// Same direction-group test as CanHandle, but without the type checks and looking only at
        /// the connectors that belong to the current system.
        /// </summary>
        public static bool IsCollector(ElementHandlerContext context)
        {
            var connectors = context.CloudElement.FamilyInstance.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Where(IsPipingConnector)
                .Where(c => IsCurrentSystemConnector(c, context.System)).ToArray();

            return CheckConnectors(connectors);
        }

        private void AddMainCollectorData(ElementHandlerContext context)
        {
            var isSupplySystem = IsSupplySystem(context.System);
            var mainValveSeries = GetMainValveSeries(context.CloudElement, isSupplySystem);
            var mainValveType = GetMainValveType(context.CloudElement, isSupplySystem);
            // A fixed series is used only when the element size is fixed for this hydronic system
            // and a series parameter value is present.
            var useFixedSeria = CheckElementSizeIsFixed(context.CloudElement, context.HydronicSystem) && !string.IsNullOrWhiteSpace(mainValveSeries);
            var isPairedValve = context.CloudElement.GetParameter(CloudParameters.HCP_COLLECTOR_REGULATING_VALVES_PAIRING).Value.AsBool;
            if (!string.IsNullOrWhiteSpace(mainValveType))
            {
                // The main valve is always given a pressure drop of 0 to its paired valve, so the
                // JSON carries "0" for it.
                var pressureDropToPairedValve = 0;
                _mainRegulatingValve = AddValve(context, mainValveSeries, mainValveType, useFixedSeria, isPairedValve);
                // OutputNumber -1 marks the main line; branch elements use their 1-based branch
                // number.
                _mainRegulatingValve.OutputNumber = -1;
                _mainRegulatingValve.PressureDropToPairedValve = pressureDropToPairedValve;
            }

            _collector = AddManifoldElement(context);
        }
        private void AddBranchesElementsData(ElementHandlerContext context, int branchIndex)
        {
            var branchMeterSeries = context.CloudElement.GetParameter(CloudParameters.HCP_BRANCH_METER_MODEL).Value.AsText;
            if (!string.IsNullOrWhiteSpace(branchMeterSeries))
            {
                var branchMeterType = context.CloudElement.GetParameter(CloudParameters.HCP_BRANCH_METER_SERIES).Value.AsText;
                var useFixedSeria = CheckElementSizeIsFixed(context.CloudElement, context.HydronicSystem) && !string.IsNullOrWhiteSpace(branchMeterType);
                var valve = AddValve(context, branchMeterSeries, branchMeterType, useFixedSeria, false, branchIndex);
                valve.OutputNumber = branchIndex;
                _branchMeters.Add(valve);
            }

            var branchRegulatingValveSeries = context.CloudElement.GetParameter(CloudParameters.HCP_BRANCH_VALVE_SERIES).Value.AsText;
            if (!string.IsNullOrWhiteSpace(branchRegulatingValveSeries))
            {
                // Each branch can have its own model parameter; an empty result disables the fixed
                // series for that valve.
                var branchRegulatingValveModel = GetBranchValveModel(context, branchIndex);
                var useFixedSeria = CheckElementSizeIsFixed(context.CloudElement, context.HydronicSystem) && !string.IsNullOrWhiteSpace(branchRegulatingValveModel);
                var valve = AddValve(context, branchRegulatingValveModel, branchRegulatingValveSeries, useFixedSeria, false, branchIndex);
                valve.OutputNumber = branchIndex;
                _branchesRegulatingValves.Add(valve);
            }
        }

        private static string GetBranchValveModel(ElementHandlerContext context, int branchIndex)
        {
            // Builds the enum member name from the branch number, e.g. branch 3 looks up
            // HCP_BRANCH_VALVE_MODEL_3; if no such member exists, an empty string is returned
            // instead of reading a parameter.
            if (!Enum.TryParse($"HCP_BRANCH_VALVE_MODEL_{branchIndex}", out CloudParameters parameter))
                return string.Empty;
            return context.CloudElement
                .GetParameter(parameter).Value.AsText;
        }
        private ValveDto AddValve(
            ElementHandlerContext context, string valveSeries, string valveType, bool useFixedSeria, bool isPairedValve, int branchIndex = 0)
        {
            // Generated elements get negative ids from the calculator so they can be told apart
            // from model element ids.
            var valveId = context.HydronicSystem.Calculator.GetNextNegativeId();
            var valve = new ValveDto
            {
                Id = valveId,
                ValveType = valveType,
                ValveSeries = valveSeries,
                CompanyId = _companyId,
                UseFixedSeria = useFixedSeria,
                IsPairedValve = isPairedValve,
                SystemId = context.System.Id.IntegerValue,
                IsCollectorPart = true,
                OriginalId = context.CloudElement.Id,
                BranchIndex = branchIndex <= 0 ? null : branchIndex
            };
            _valves.Add(valve);
            return valve;
        }
        /// <summary>
        /// The manifold is the hub every generated chain ends or starts at and is registered among
        /// the additional elements rather than the valves.
        /// </summary>
        private AdditionalElementDto AddManifoldElement(ElementHandlerContext context)
        {
            var systemId = context.System.Id.IntegerValue;
            var manifoldId = context.HydronicSystem.Calculator.GetNextNegativeId();
            var manifold = new CollectorManifoldDto
            {
                Id = manifoldId,
                SystemId = systemId,
                IsCollectorPart = true,
                OutputNumber = -1,
                OriginalId = context.CloudElement.Id
            };
            _additionalElements.Add(manifold);
            return manifold;
        }
        private void FillOutputConnections(ElementHandlerContext context, Connector[] branchesConnectors, Connector mainConnector)
        {
            int connectorId;
            // Supply flow goes main connector → main valve (if any) → manifold → each branch
            // neighbour, so all branch neighbours attach directly to the manifold.
            if (IsSupplySystem(context.System))
            {
                if (_mainRegulatingValve != null) 
                    _mainRegulatingValve.Outputs = new[] { new OutputElementDto(_collector.Id) };
                _collector.Outputs = branchesConnectors.Select(c => new OutputElementDto(GetOppositeConnectorOwnerId(c))).ToArray();
                foreach (var connector in branchesConnectors)
                    _connectorsIdsMap.Add(GetOppositeConnectorOwnerId(connector), _collector.Id);
            }
            else
            {
                if (!_branchesRegulatingValves.Any() && !_branchMeters.Any())
                {
                    foreach (var connector in branchesConnectors)
                        _connectorsIdsMap.Add(GetOppositeConnectorOwnerId(connector), _collector.Id);

                }
                else
                {
                    // Starts every branch chain at the manifold. With meters M1..M3 and valves
                    // V1..V3 on three branches, SetOutputs on meters makes Mi output to the
                    // manifold and the array becomes [M1,M2,M3]; the valve pass makes Vi output to
                    // Mi and leaves [V1,V2,V3], which the branch neighbours attach to.
                    var nextStepConnections = Enumerable.Repeat<int>(_collector.Id, branchesConnectors.Length).ToArray();
                    SetOutputs(_branchMeters, ref nextStepConnections);
                    SetOutputs(_branchesRegulatingValves, ref nextStepConnections);
                    for (var i = 0; i < branchesConnectors.Length; i ++)
                        _connectorsIdsMap.Add(GetOppositeConnectorOwnerId(branchesConnectors[i]), nextStepConnections[i]);
                }
                // Return flow leaves the collector through the main connector, passing through the
                // main valve when one exists.
                if (_mainRegulatingValve != null)
                {
                    _collector.Outputs = new[] { new OutputElementDto(_mainRegulatingValve.Id) };
                    _mainRegulatingValve.Outputs = new[] { new OutputElementDto(GetOppositeConnectorOwnerId(mainConnector)) };
                }
                else
                    _collector.Outputs = new[] { new OutputElementDto(GetOppositeConnectorOwnerId(mainConnector)) };
            }

            // The main neighbour attaches to whichever generated element sits at the main
            // connector: the main valve if present, else the manifold.
            connectorId = _mainRegulatingValve?.Id ?? _collector.Id;
            _connectorsIdsMap.Add(GetOppositeConnectorOwnerId(mainConnector), connectorId);
        }

        /// <summary>
        /// Example: one connector with direction Z -1 and four with Z 1 give groups of 1 and 4 and
        /// pass; a third distinct Z value, or two groups with two or more connectors each, fails.
        /// </summary>
        private static bool CheckConnectors(Connector[] connectors)
        {
            var groupedConnectors = connectors
                .GroupBy(c => c.CoordinateSystem.BasisZ.Normalize().Z).ToArray();

            if (groupedConnectors.Count() != 2)
                return false;

            var mainConnectorsGroups = groupedConnectors.Where(cg => cg.Count() == 1);
            var branchConnectorsGroups = groupedConnectors.Where(cg => cg.Count() >= 2);

            return mainConnectorsGroups.Count() == 1 && branchConnectorsGroups.Count() == 1;

        }

        private static bool IsSupplySystem(MEPSystem system)
        {
            // The cast throws if the system is not a piping system.
            return ((PipingSystem)system).SystemType == PipeSystemType.SupplyHydronic;
        }
        private static string GetMainValveSeries(CloudElement cloudElement, bool isSupplySystem)
        {
            if (!isSupplySystem)
                return cloudElement.GetParameter(CloudParameters.HCP_RETURN_VALVE_MODEL).Value.AsText;
            return cloudElement.GetParameter(CloudParameters.HCP_SUPPLY_VALVE_MODEL).Value.AsText;
        }
        private static string GetMainValveType(CloudElement cloudElement, bool isSupplySystem)
        {
            if (!isSupplySystem)
                return cloudElement.GetParameter(CloudParameters.HCP_RETURN_VALVE_SERIES).Value.AsText;
            return cloudElement.GetParameter(CloudParameters.HCP_SUPPLY_VALVE_SERIES).Value.AsText;
        }

        /// <summary>
        /// Must run after FillOutputConnections, since BuildValveJson reads Outputs[0] of every
        /// valve. Valves are written first, so LastCreatedElementId ends on the last additional
        /// element, the manifold.
        /// </summary>
        private void FlushDtosToCalculator(ElementHandlerContext context)
        {
            // en-US formatting keeps the numbers written as strings free of culture-specific
            // characters.
            var enUs = CultureInfo.GetCultureInfo("en-US");
            foreach (var v in _valves)
            {
                JObject json = BuildValveJson(v, enUs);
                context.HydronicSystem.Calculator.JSON.Valves.Add(json);
                context.HydronicSystem.Calculator.LastCreatedElementId = v.Id;
            }
            foreach (var a in _additionalElements)
            {
                JObject json = BuildAdditionalElementJson(a, enUs);
                context.HydronicSystem.Calculator.JSON.AdditionalElements.Add(json);
                context.HydronicSystem.Calculator.LastCreatedElementId = a.Id;
            }
        }

        private static JObject BuildValveJson(ValveDto v, CultureInfo enUs)
        {
            dynamic jo = new JObject();
            jo.ID = v.Id.ToString(enUs);
            jo.ValveType = v.ValveType;
            jo.SeriaName = v.ValveSeries; 
            jo.CID = v.CompanyId; 
            // Boolean flags go out as "1"/"0" strings, while IsCollectorPart is written as a JSON
            // boolean.
            jo.UseFixedSeria = v.UseFixedSeria ? "1" : "0";
            jo.IsPairedValve = v.IsPairedValve ? "1" : "0";
            jo.SystemId = v.SystemId.ToString(enUs);
            jo.OutputElementID = v.Outputs[0].ID;
            jo.IsCollectorPart = v.IsCollectorPart; 
            jo.OutputNumber = v.OutputNumber;
            if (v.OriginalId.HasValue) jo.OriginalID = v.OriginalId.Value.ToString(enUs);
            if (v.BranchIndex.HasValue) jo.BranchIndex = v.BranchIndex.Value.ToString(enUs);
            if (v.PressureDropToPairedValve.HasValue)
                jo.PressureDropToPairedValve = v.PressureDropToPairedValve.Value.ToString(enUs);
            return jo;
        }
        private static JObject BuildAdditionalElementJson(AdditionalElementDto a, CultureInfo enUs)
        {
            dynamic jo = new JObject();
            jo.ID = a.Id.ToString(enUs);
            jo.Outputs = new JArray();
            foreach (var outDto in a.Outputs)
            {
                dynamic jao = new JObject();
                jao.ID = outDto.ID;
                jo.Outputs.Add(jao);
            }
            jo.SystemId = a.SystemId.ToString(enUs);
            jo.IsCollectorPart = a.IsCollectorPart; 
            if (a.OriginalId.HasValue) jo.OriginalID = a.OriginalId.Value.ToString(enUs);
            // Unlike the valve's OutputNumber, the manifold's is written as a string, e.g. "-1".
            if (a.OutputNumber.HasValue) jo.OutputNumber = a.OutputNumber.Value.ToString(enUs);
            if (!string.IsNullOrEmpty(a.ElementType)) jo.ElementType = a.ElementType;
            if (!string.IsNullOrEmpty(a.ElementSeries)) jo.ElementSeries = a.ElementSeries;
            return jo;
        }

        /// <summary>
        /// Writes each element's output to the current step for its branch and then replaces that
        /// step with the element's id, so a second call chains its elements in front of the first.
        /// Requires the list to be no longer than the array.
        /// </summary>
        internal static void SetOutputs(List<ValveDto> elements, ref int[] nextStepConnections)
        {
            for (var i = 0; i < elements.Count; i++)
            {
                elements[i].Outputs = new[] { new OutputElementDto(nextStepConnections[i]) };
                nextStepConnections[i] = elements[i].Id;
            }
        }

        internal static int GetOppositeConnectorOwnerId(Connector connector)
        {
            // Picks the first end-type connector among the references that is owned by a different
            // element; First throws if the collector connector is not connected to anything.
            return connector.AllRefs.Cast<Connector>().First(c => c.ConnectorType == ConnectorType.End && c.Owner.Id.IntegerValue != connector.Owner.Id.IntegerValue).Owner.Id.IntegerValue;
        }
    }
}
