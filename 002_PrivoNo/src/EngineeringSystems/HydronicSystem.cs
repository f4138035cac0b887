/*
 * Builds a supply/return hydronic network for HydronicSystemCalculator from Revit's supply and
 * return piping trees, and writes the computed results back onto the Revit elements.
 * AddSystemCommonParameters reads the supply and return fluid temperatures and sets fixed
 * calculator options. AddElementsRecursively walks both trees depth-first through the element
 * handler factory, linking each added element to its predecessor, then points line ends at the
 * calculator's negative-id elements. SaveCalculationResultInternal hands each result collection to
 * a wrapper per element kind and keeps disconnected union fittings in _unions until
 * RestoreUnionTypes reconnects them.
 */
using Autodesk.Revit.UI;
using PrivoNo.DB;
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using System.Collections.Generic;
using PrivoNo.Utils;
using PrivoNo.EngineeringSystems.ElementHandlers;
using PrivoNo.Interface.Forms;
using PrivoNo.Resources;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.EngineeringSystems.Enums;
using Newtonsoft.Json.Linq;
using System.Globalization;
using System.Linq;
using PrivoNo.DB.EngineeringSystems.Hydronic;
using PrivoNo.DataModels;
using PrivoNo.Settings;
using Pipe = PrivoNo.DB.EngineeringSystems.Hydronic.Pipe;

namespace PrivoNo.EngineeringSystems
{
    public class HydronicSystem : SupplyReturnPipingSystem
    {
        /// <summary>
        /// Supply temperature minus return temperature in Celsius, set by
        /// AddSystemCommonParameters; for example, 80 supply and 60 return give 20.
        /// </summary>
        public double SystemTemperatureDelta { get; private set; }

        /// <summary>
        /// Hides the base Calculator and casts the shared _calculator field, so it holds only while
        /// InitCalculator has stored a HydronicSystemCalculator there.
        /// </summary>
        public new HydronicSystemCalculator Calculator { get => (HydronicSystemCalculator)_calculator; private set => _calculator = value; }

        public HydronicSystemType SystemType { get; set; }

        private readonly ElementHandlerFactory _elementHandlerFactory;

        /// <summary>
        /// Union fittings that SaveCalculationResultInternal has disconnected; RestoreUnionTypes
        /// reconnects them later.
        /// </summary>
        private List<UnionFitting> _unions = new List<UnionFitting>();

        public HydronicSystem(UIApplication app, CalculationType calculationType) : base(app, calculationType)
        {
            _elementHandlerFactory = new ElementHandlerFactory();
        }

        protected override void InitCalculator()
        {
            // The hydronic calculator is assigned before the base implementation runs.
            Calculator = new HydronicSystemCalculator();
            base.InitCalculator();
        }

        protected override void AddSystemCommonParameters()
        {
            Calculator.SetCalculationType(_CalculationType);
            // The supply type comes from the supply tree's system and the return type from the
            // return tree's; the calculation needs both trees to have systems whose types are
            // PipingSystemType.
            PipingSystemType pipeSystemType = RevitDocument.GetElement(SupplySystemTree.MEPSystem.GetTypeId()) as PipingSystemType;
            PipingSystemType pipeReturnSystemType = RevitDocument.GetElement(ReturnSystemTree.MEPSystem.GetTypeId()) as PipingSystemType;
            double inletTemp = pipeSystemType.FluidTemperature.ToCelsius(isCube: false);
            double outletTemp = pipeReturnSystemType.FluidTemperature.ToCelsius(isCube: false);
            // Inlet minus outlet, so a return hotter than the supply gives a negative delta.
            SystemTemperatureDelta = inletTemp - outletTemp;
            Calculator.SetFluidInletTemp(inletTemp);
            Calculator.SetFluidOutletTemp(outletTemp);
            Calculator.SetExternalFluidTemp(ExternalTemp);

            // The calls from here down pass fixed values that do not depend on the model; only the
            // temperatures above and the fluid settings below come from the Revit system types.
            Calculator.SetTemperatureMode(TemperatureMode.CHANGING);
            Calculator.SetMaximalSpecificPressureDropOnDuctSegments(0d);
            Calculator.SetMaximalFluidVelocity(0d);
            Calculator.SetMinimalPressureDropOnThermostaticValves(0d);
            Calculator.SetMinimalPressureDropOnCheckValves(0d);
            Calculator.SetMinimalPressureDropOnDPressureRegulatingValves(0d);
            Calculator.SetPipeFlowDragCoefficient_CalculationMethod(PipeFlowDragCoefficient_CalculationMethod.ALTSHUL);
            Calculator.SetRoomSettings(RoomUseSettings.DO_NOT_USE_ROOMS);
            Calculator.SetPairedValveCalculationMode(PairedElementsCalculationMethod.AUTO);
            Calculator.SetLocalResistanceCoefficientMode(false);
            Calculator.SetTotalDPCorrectionCoefficients(1, 0);
            Calculator.AddSource(Constants.ES_SOURCE_INDEX);
            Calculator.SetRadiatorMode(RadiatorMode.CALC_BY_VOLUME_FLOW);

            Calculator.SetBalancingDelta();
            // The fluid settings are built from the supply system type only, not the return one.
            Calculator.SetFluidValues(new FluidSettingsModel(pipeSystemType, this));
        }

        public override int ElementsCountInCalculationResult(dynamic calculationResult)
        {
            // Sums the nine result collections that SaveCalculationResultInternal walks; each item
            // in them causes exactly one ProgressBar step there, and collector valves are counted
            // through their group loop.
            return calculationResult.Ducts.Count + calculationResult.Valves.Count +
            calculationResult.T_Branches.Count + calculationResult.CircularBends.Count +
            calculationResult.UnionFittings.Count + calculationResult.Reductions.Count +
            calculationResult.RegulatingTerminals.Count + calculationResult.Terminals.Count +
            calculationResult.UnknownSimpleAccessory.Count;
        }

        protected override void SaveCalculationResultInternal(dynamic calculationResult)
        {
            // Unions are saved first, and this stage shows the same progress text as the
            // reductions stage further down.
            ProgressBar.Instance.SetText(Messages.CalculationResultReductions);

            foreach (dynamic union in calculationResult.UnionFittings)
            {
                ProgressBar.Instance.PerformStep();
                var element = new UnionFitting(RevitDocument.GetElement(new ElementId((int)union.ID)), this);
                // The union is disconnected before its result is applied and is kept in _unions so
                // RestoreUnionTypes can reconnect it.
                element.DisconnectElement();
                element.SetCalculationResult(union, CheckElementSizeIsFixed(element));
                _unions.Add(element);
            }

            ProgressBar.Instance.SetText(Messages.CalculationResultPipes);

            foreach (dynamic pipe in calculationResult.Ducts)
            {
                ProgressBar.Instance.PerformStep();
                var element = new Pipe(RevitDocument.GetElement(new ElementId((int)pipe.ID)), this);
                element.SetCalculationResult(pipe, CheckElementSizeIsFixed(element));
            }

            ProgressBar.Instance.SetText(Messages.CalculationResultValves);

            var collectorValves = new List<CalculatedHydraulicValveDto>();

            foreach (dynamic valve in calculationResult.Valves)
            {
                // Valves whose result has no IsCollectorPart property are treated as ordinary
                // valves; collector parts are held back and applied per collector at the end.
                var isCollectorPart = DynamicTypeUtils.PropertyExists(valve, "IsCollectorPart") && (bool)valve.IsCollectorPart;

                if (!isCollectorPart)
                {
                    ProgressBar.Instance.PerformStep();
                    var element = new Valve(RevitDocument.GetElement(new ElementId((int)valve.ID)), this);
                    element.SetCalculationResult(valve, CheckElementSizeIsFixed(element));
                }
                else
                {
                    collectorValves.Add(new CalculatedHydraulicValveDto(valve));
                }
            }

            ProgressBar.Instance.SetText(Messages.CalculationResultTBranches);

            foreach (dynamic t_branch in calculationResult.T_Branches)
            {
                ProgressBar.Instance.PerformStep();
                var element = new T_Branch(RevitDocument.GetElement(new ElementId((int)t_branch.ID)), this);
                element.SetCalculationResult(t_branch, CheckElementSizeIsFixed(element));
            }

            ProgressBar.Instance.SetText(Messages.CalculationResultCircularBends);

            foreach (dynamic circularBend in calculationResult.CircularBends)
            {
                ProgressBar.Instance.PerformStep();
                var element = new CircularBend(RevitDocument.GetElement(new ElementId((int)circularBend.ID)), this);
                element.SetCalculationResult(circularBend, CheckElementSizeIsFixed(element));
            }

            ProgressBar.Instance.SetText(Messages.CalculationResultReductions);

            foreach (dynamic item in calculationResult.Reductions)
            {
                ProgressBar.Instance.PerformStep();
                // An exception from any single reduction is swallowed, so that item keeps no
                // result and the loop goes on to the next one.
                try
                {
                    var element = new Reduction(RevitDocument.GetElement(new ElementId((int)item.ID)), this);
                    element.SetCalculationResult(item, true);
                }
                catch { }
            }

            ProgressBar.Instance.SetText(Messages.CalculationResultRegulatingRadiators);

            foreach (dynamic item in calculationResult.RegulatingTerminals)
            {
                ProgressBar.Instance.PerformStep();
                var element = new RegulatingTerminal(RevitDocument.GetElement(new ElementId((int)item.ID)), this);
                // Regulating terminals, terminals and reductions always pass true as the
                // size-fixed flag instead of calling CheckElementSizeIsFixed.
                element.SetCalculationResult(item, true);
            }

            ProgressBar.Instance.SetText(Messages.CalculationResultTerminals);

            foreach (dynamic item in calculationResult.Terminals)
            {
                ProgressBar.Instance.PerformStep();
                var element = new Terminal(RevitDocument.GetElement(new ElementId((int)item.ID)), this);
                element.SetCalculationResult(item, true);
            }

            foreach (dynamic item in calculationResult.UnknownSimpleAccessory)
            {
                ProgressBar.Instance.PerformStep();
                // Accessory results may carry a non-positive calculator ID, so the Revit element
                // is looked up by its original id.
                int id = GetOriginalID(item);

                var element = new UnknownSimpleAccessory(RevitDocument.GetElement(new ElementId(id)), this);
                element.SetCalculationResult(item, CheckElementSizeIsFixed(element));
            }

            // Collector valves are grouped by their Revit element, so each HeatingCollector
            // receives all of its valves in one call; the inner loop keeps the progress count
            // equal to the number of valves.
            foreach (var g in collectorValves.GroupBy(v => v.OriginalID))
            {
                var element = new HeatingCollector(RevitDocument.GetElement(new ElementId(g.Key)), this);
                element.SetCalculationResult(g.ToArray());
                for (int i = 0; i < g.Count(); i++) 
                {
                    ProgressBar.Instance.PerformStep();
                }
            }
        }

        public void RestoreUnionTypes()
        {
            // Returns early when no unions were saved; otherwise every saved union is reconnected
            // in the order it was saved.
            if (!_unions.Any())
            {
                return;
            }

            foreach (var union in _unions)
            {
                union.ReconnectElement();
            }
        }

        protected override void AddElementsRecursively()
        {
            // The line-type and line-segment id sets are reset before each traversal fills them
            // again.
            LineTypesIds = new HashSet<int>();
            LineSegmentsIds = new HashSet<int>();

            // Both trees start from the same source index; the supply is walked forward and the
            // return inverted, so return links point back toward the source.
            TraverseNode_FillData(SupplySystemTree.StartingTreeNode, Constants.ES_SOURCE_INDEX, false, SupplySystemTree.MEPSystem);
            TraverseNode_FillData(ReturnSystemTree.StartingTreeNode, Constants.ES_SOURCE_INDEX, true, ReturnSystemTree.MEPSystem);

            // Runs after both traversals, so the line ends can be redirected once every
            // negative-id element exists in the calculator.
            FixPipeConnections();

            var elevation = SourceLocationPoint.Z;
            // Converts the Z coordinate of the source location point to meters.
            Calculator.SetSourceElevation(UnitConversionUtils.ToMeters(elevation, false));
        }

        private void TraverseNode_FillData(TreeNode node, int previousElementId, bool inverse, MEPSystem system)
        {
            // The Revit element for the node is wrapped and passed to the handler factory, which
            // decides how the element enters the calculation.
            var cloudElement = new CloudElement(RevitDocument.GetElement(node.Id), null);

            ElementHandlerContext context = new ElementHandlerContext(cloudElement, node, previousElementId, inverse, system, this);
            ElementHandlerResult result = _elementHandlerFactory.HandleElement(context);

            if (!result.Success)
            {
                // Any failure stops the whole traversal; when the handler gives no message, a
                // fixed fallback text is used.
                throw new ArgumentException(result.ErrorMessage ?? "Произошла неизвестная ошибка при обработке элемента");
            }

            if (result is CollectorHandlerResult collectorResult)
            {
                // ConnectorsIdsMap maps an incoming element id to the collector connector id that
                // takes its place, first for the parent link and then keyed by each child's Revit
                // element id.
                int childConnectorParentPipe = collectorResult.ConnectorsIdsMap[previousElementId];
                ConnectElements(previousElementId, childConnectorParentPipe, inverse);

                foreach (var childNode in node.ChildNodes)
                {
                    int newPreviousElementId = collectorResult.ConnectorsIdsMap[childNode.Id.IntegerValue];
                    TraverseNode_FillData(childNode, newPreviousElementId, inverse, system);
                }
            }
            else
            {
                // Read straight after HandleElement, so it is the id the handler just created for
                // this node.
                int lastCreatedElementId = Calculator.LastCreatedElementId;

                if (!result.SkipElement)
                {
                    ConnectElements(previousElementId, lastCreatedElementId, inverse);
                    AddInsulation(cloudElement.Element);
                }

                foreach (var childNode in node.ChildNodes)
                {
                    // A skipped node is bypassed: its children link to the node's own predecessor.
                    // For example, if node 7 is skipped after element 5, its children link to 5.
                    int newPreviousElementId = result.SkipElement ? previousElementId : lastCreatedElementId;
                    TraverseNode_FillData(childNode, newPreviousElementId, inverse, system);
                }
            }

        }

        private void ConnectElements(int previousElementId, int currentElementId, bool inverse) 
        {
            // Supply links run from the previous element to the current one; on the return side
            // the pair is swapped, so previous 5 and current 7 give 5→7 on supply and 7→5 on
            // return.
            if (!inverse)
            {
                Calculator.ConnectWithOutputElementBySystem(previousElementId, currentElementId);
            }
            else
            {
                Calculator.ConnectWithOutputElementBySystem(currentElementId, previousElementId);
            }
        }

        private void FixPipeConnections()
        {
            // A GlobalNegativeId of zero means no negative-id elements exist, so there is nothing
            // to redirect.
            if (Calculator.GlobalNegativeId == 0)
            {
                return;
            }

            // Visits every negative id from -1 down to GlobalNegativeId inclusive; for example, -3
            // gives -1, -2 and -3.
            for (int c = -1; c >= Calculator.GlobalNegativeId; c--)
            {
                if (Calculator.TryGetElementById(c, out JObject element))
                {
                    // A missing OriginalID or SystemId counts as 0, and elements whose OriginalID
                    // is 0 are left alone.
                    int originalID = element.ContainsKey("OriginalID") ? int.Parse(element["OriginalID"].ToString()) : 0;
                    int systemID = element.ContainsKey("SystemId") ? int.Parse(element["SystemId"].ToString()) : 0;
                    if (originalID != 0)
                    {
                        var lines = Calculator.JSON.Lines as JArray;
                        foreach (JObject line in lines)
                        {
                            // Lines of other systems are skipped, but a line whose SystemId does
                            // not parse as a number is still checked.
                            if (int.TryParse(line["SystemId"].ToString(), out int lsysId) && lsysId != systemID)
                            {
                                continue;
                            }

                            if (int.TryParse(line["MainEnd1"].ToString(), out int end1) && end1 == originalID)
                            {
                                // The line end is rewritten to the negative id as en-US text. Once
                                // rewritten, it no longer matches, so if several negative ids
                                // share an original id, the first one visited (closest to -1)
                                // keeps the end.
                                line["MainEnd1"] = Convert.ToString(c, CultureInfo.GetCultureInfo("en-US"));
                            }
                            if (int.TryParse(line["MainEnd2"].ToString(), out int end2) && end2 == originalID)
                            {
                                line["MainEnd2"] = Convert.ToString(c, CultureInfo.GetCultureInfo("en-US"));
                            }
                        }
                    }
                }
            }
        }

        protected override void FillHydronicSettings()
        {
            var commonSettings = new CommonSettingsModel(RevitDocument);

            foreach (var segmentSettings in commonSettings.Settings)
            {
                // Each segment setting produces one rule set with an upper limit on fluid velocity
                // and one on specific pressure drop, stored under the segment's key.
                var ruleSettings = new Dictionary<string, DoubleConstraint>();

                // Макс. Vh
                var newVh = new DoubleConstraint(DoubleConstraintType.UPPER_LIMIT, segmentSettings.Velocity);
                ruleSettings.Add("maximalFluidVelocity", newVh);

                // Макс. Rl
                var newRl = new DoubleConstraint(DoubleConstraintType.UPPER_LIMIT, segmentSettings.DP);
                ruleSettings.Add("maximalSpecificPressureDrop", newRl);

                HydronicSettings.Add(segmentSettings.GetKey(), ruleSettings);
            }
        }

        internal static int GetOriginalID(dynamic element)
        {
            // A positive ID is returned as is; otherwise OriginalID is used, so ID -4 with
            // OriginalID 123456 gives 123456.
            if ((int)element.ID > 0)
            {
                return (int)element.ID;
            }

            return (int)element.OriginalID;
        }
    }
}
