/*
 * Runs a duct-system calculation for the system that holds a user-picked Revit element, then
 * writes the results back onto the model. GetSystemsByPicking wraps the picked element's system,
 * splits its ducts, builds and traverses a TraversalTree, and maps the Revit system type and the
 * smoke-removal flag to a calculator system type. The other overrides read SystemTree and
 * CloudDuctSystemType, so they depend on GetSystemsByPicking having run first.
 * AddSystemCommonParameters configures the calculator from system parameters.
 * AddElementsRecursively then walks the tree from its starting node, registering each duct,
 * terminal, damper or fitting and the connections between them. The dynamic result object is
 * written back to system parameters and to per-element wrappers, group by group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

using PrivoNo.DB;
using PrivoNo.DB.EngineeringSystems;
using PrivoNo.DB.EngineeringSystems.Ventilation;

using PrivoNo.EngineeringSystems.Calculation;

using PrivoNo.Equipment;

using PrivoNo.Library.Exceptions;

using PrivoNo.Parameters;

using PrivoNo.Settings;

using PrivoNo.Interface.Forms;

using PrivoNo.EngineeringSystems.MEPSystemsWrappers;

using PrivoNo.Utils;

namespace PrivoNo.EngineeringSystems
{
    /// <summary>
    /// Система вентиляции.
    /// </summary>
    public class VentilationSystem : EngineeringSystem
    {
        /// <summary>
        /// Признак системы дымоудаления.
        /// </summary>
        private readonly bool _IsFlueSystem;

        /// <summary>
        /// Дерево системы.
        /// </summary>
        public TraversalTree SystemTree { get; private set; }


        /// <summary>
        /// Признак "инверсной" системы (Return и Exhaust).
        /// </summary>
        private bool _InverseSystem
        {
            // Returns true for ExhaustAir and ReturnAir, and false for SupplyAir or any other duct
            // system type. When true, TraverseNode_FillData reverses the direction of each
            // parent/child connection, and the fitting methods swap FROM and TO on the parent-side
            // connector.
            get
            {
                bool inverseSystem = false;
                if (RevitDuctSystemType == Autodesk.Revit.DB.Mechanical.DuctSystemType.SupplyAir)
                {
                    inverseSystem = false;
                }
                else if (RevitDuctSystemType == Autodesk.Revit.DB.Mechanical.DuctSystemType.ExhaustAir || RevitDuctSystemType == Autodesk.Revit.DB.Mechanical.DuctSystemType.ReturnAir)
                {
                    inverseSystem = true;
                }
                return inverseSystem;
            }
        }

        /// <summary>
        /// Калькулятор.
        /// </summary>
        public VentilationSystemCalculator Calculator
        {
            get
            {
                // This is a direct cast of the base _calculator field. It throws
                // InvalidCastException if the field holds some other calculator type; a null field
                // comes back as null.
                return (VentilationSystemCalculator)_calculator;
            }
            set
            {
                _calculator = value;
            }
        }


        /// <summary>
        /// Вид системы в Ревите.
        /// </summary>
        public Autodesk.Revit.DB.Mechanical.DuctSystemType RevitDuctSystemType { get; private set; }

        /// <summary>
        /// Вид системы в клауде.
        /// </summary>
        public Calculation.DuctSystemType CloudDuctSystemType { get; private set; }


        /// <summary>
        /// Метод расчета объема воздуха в терминалах системы.
        /// </summary>
        public TerminalsVolumeFlowMode TerminalsVolumeFlowMode { get; private set; } = TerminalsVolumeFlowMode.DEFAULT;

        /// <summary>
        /// Номиналы отводов в системе.
        /// </summary>
        private HashSet<double> _Fittings = new HashSet<double>();


        /// <summary>
        /// Коннекторы и дистанции до начала системы.
        /// </summary>
        private Dictionary<Connector, double> _ConnLocations = new Dictionary<Connector, double>();



        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="app">ссылка на Revit-приложение</param>
        /// <param name="calculationType">тип расчета</param>
        /// <param name="isFlueSystem">признак системы дымоудаления</param>
        public VentilationSystem(UIApplication app, CalculationType calculationType, bool isFlueSystem) : base(app, calculationType)
        {
            // The flag is only stored here. GetSystemsByPicking later reads it to choose the FLUE
            // variants of the calculator system type and to pick the calculation type from the
            // damper configuration.
            _IsFlueSystem = isFlueSystem;
        }

        public override string GetSystemName()
        {
            // SystemTree is assigned in GetSystemsByPicking, so calling this before picking
            // dereferences a null tree.
            return SystemTree.MEPSystem.Name;
        }

        /// <summary>
        /// Строит дерево системы по выбранному пользователем элементу.
        /// </summary>
        public override void GetSystemsByPicking()
        {
            Element selectedElement = PickElement();

            // The wrapper resolves the duct system from the picked element; the rest of this
            // method works on its System.
            CloudVentilationMEPSystem cloudVentilationSystem = new CloudVentilationMEPSystem(_RevitUIDocument, selectedElement);


            // Ducts are split before the tree is built, so the tree and every later element ID
            // refer to the split segments.
            DuctSplitter.SplitDucts(RevitDocument, cloudVentilationSystem.System);

            SystemTree = new TraversalTree(cloudVentilationSystem.System, new ElementFactory());
            // If Traverse reports failure, an exception is thrown before the system type or
            // calculation type is set.
            if (!SystemTree.Traverse()) throw new Exception("Невозможно обойти систему вентиляции.");

            RevitDuctSystemType = cloudVentilationSystem.System.SystemType;
            // There is no default branch. For a system type other than supply, return or exhaust,
            // CloudDuctSystemType keeps whatever value it already held.
            switch (RevitDuctSystemType)
            {
                case Autodesk.Revit.DB.Mechanical.DuctSystemType.SupplyAir:
                    // Example: a SupplyAir system picked with isFlueSystem true gives
                    // SUPPLY_AIR_FLUE; with false it gives SUPPLY_AIR. ReturnAir and ExhaustAir
                    // both map to the RETURN_AIR pair in the same way.
                    CloudDuctSystemType = _IsFlueSystem ? Calculation.DuctSystemType.SUPPLY_AIR_FLUE : Calculation.DuctSystemType.SUPPLY_AIR;
                    break;
                case Autodesk.Revit.DB.Mechanical.DuctSystemType.ReturnAir:
                case Autodesk.Revit.DB.Mechanical.DuctSystemType.ExhaustAir:
                    CloudDuctSystemType = _IsFlueSystem ? Calculation.DuctSystemType.RETURN_AIR_FLUE : Calculation.DuctSystemType.RETURN_AIR;
                    break;
            }

            // Non-flue systems keep the calculation type passed to the constructor. Flue systems
            // override it from the system's damper work configuration parameter.
            if (_IsFlueSystem)
            {
                CloudElement HVACElement = new CloudElement(SystemTree.MEPSystem, null);
                // The text "One" selects the single-opened-valve mode. "All" and any other text,
                // including an unrecognised value, fall through to plain no-balancing.
                switch (HVACElement.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_DAMPER_WORK_CONFIGURATION).Value.AsText)
                {
                    case "One":
                        _CalculationType = CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING_SINGLE_OPENED_VALVE;
                        break;
                    case "All":
                    default:
                        _CalculationType = CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING;
                        break;
                }
            }
        }


        protected override void InitCalculator()
        {
            // The ventilation calculator is assigned first, so the base initialisation that
            // follows runs with _calculator already holding this instance.
            Calculator = new VentilationSystemCalculator();

            base.InitCalculator();

        }

        /// <summary>
        /// Добавляет параметры системы.
        /// </summary>
        protected override void AddSystemCommonParameters()
        {
            Calculation.DuctSystemType ductSystemType = CloudDuctSystemType;


            // The system element is wrapped with a null second argument, the same way every other
            // method here wraps SystemTree.MEPSystem to read or write system parameters.
            CloudElement HVACSystem = new CloudElement(SystemTree.MEPSystem, null);

            // System type and calculation type are passed before any other setting. Both come from
            // GetSystemsByPicking.
            Calculator.SetDuctSystemType(ductSystemType);
            Calculator.SetCalculationType(_CalculationType);

            // The default of 20 is on the same Celsius scale that the parameter below is converted
            // to. Only return-air flue systems replace it.
            double airTemp = 20;

            // Для вытяжных систем дымоудаления температура должна быть указана у системы.
            if (ductSystemType == Calculation.DuctSystemType.RETURN_AIR_FLUE)
            {
                Calculator.SetTemperatureMode(TemperatureMode.CHANGING);

                // Any value below EPS is treated as missing, so 0 °C or a negative inlet
                // temperature raises the known error just like an unset parameter does.
                airTemp = HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_INLET_TEMPERATURE).ConvertValueTo(Autodesk.Revit.DB.UnitTypeId.Celsius);
                if (airTemp < Constants.EPS) throw new KnownErrorException(string.Format(PrivoNo.Resources.KnownErrors.SystemDoesNotContainParameter, CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_INLET_TEMPERATURE]), "");
            }

            Calculator.SetAirTemp(airTemp);
            // ExternalTemp comes from the base class and is passed through unchanged.
            Calculator.SetExternalFluidTemp(ExternalTemp);



            // Plain supply and return systems get zero specific pressure drop and velocity limits.
            // Flue systems get a zero mass velocity limit instead. The shape and size limits below
            // are zeroed for every system type.
            if (ductSystemType == Calculation.DuctSystemType.SUPPLY_AIR || ductSystemType == Calculation.DuctSystemType.RETURN_AIR)
            {
                Calculator.SetMaximalSpecificPressureDropOnDuctSegments(0);
                Calculator.SetMaximalFluidVelocity(0);
            }
            else if (ductSystemType == Calculation.DuctSystemType.SUPPLY_AIR_FLUE || ductSystemType == Calculation.DuctSystemType.RETURN_AIR_FLUE)
            {
                Calculator.SetMaximalFluidMassVelocity(0);
            }
            Calculator.SetHeightToWidthRatioLimit(0);
            Calculator.SetMaximalTubeWidth(0);
            Calculator.SetMaximalTubeHeight(0);



            // Flue systems switch TerminalsVolumeFlowMode to proportional. FillTerminalData
            // rejects zero-flow terminals only in DEFAULT mode, so this must be set before
            // elements are added for flue terminals with no flow of their own to pass.
            if (ductSystemType == Calculation.DuctSystemType.SUPPLY_AIR_FLUE || ductSystemType == Calculation.DuctSystemType.RETURN_AIR_FLUE)
            {
                TerminalsVolumeFlowMode = TerminalsVolumeFlowMode.CALCULATE_PROPORTIONAL;
                Calculator.SetTerminalsVolumeFlowMode(TerminalsVolumeFlowMode);
                double V = HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_FLOW).ConvertValueTo(Autodesk.Revit.DB.UnitTypeId.CubicMetersPerSecond);
                // The given air flow is read in m³/s, and anything below EPS stops the calculation
                // with a known error.
                if (V < Constants.EPS) throw new KnownErrorException(string.Format("Parameter \"{0}\" must be specified for system.", CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_FLOW]), "");
                Calculator.SetVolumeFlowGiven(V);
                // The smoke-removal calculation ID is passed as raw text.
                Calculator.SetFireVentilationSystemParametersCalculationId(HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID).Value.AsText);
            }


            // The drag method, room usage, paired valve mode and local resistance mode are fixed
            // values here, not read from the model.
            Calculator.SetPipeFlowDragCoefficient_CalculationMethod(PipeFlowDragCoefficient_CalculationMethod.MAGICAD);
            Calculator.SetRoomSettings(RoomUseSettings.DO_NOT_USE_ROOMS);
            Calculator.SetPairedValveCalculationMode(PairedElementsCalculationMethod.MANUAL);
            Calculator.SetLocalResistanceCoefficientMode(false);

            Calculator.SetDefaultHeatTransferCoef();


            // The coefficient defaults to 1.0. Any exception while reading it is swallowed, and a
            // value below EPS is reset to 1.0. Example: a stored 0 becomes 1.0, while 1.15 is
            // kept.
            double pressureLossTotalCorrectionCoef = 1.0;
            try
            {
                pressureLossTotalCorrectionCoef = HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_COEFFICIENT).Value.AsDouble;
            }
            catch { }
            if (pressureLossTotalCorrectionCoef < Constants.EPS) pressureLossTotalCorrectionCoef = 1.0;

            // The addendum defaults to 0 and is kept as read, including negative values. Failures
            // to read it are swallowed.
            double pressureLossTotalCorrectionAddendum = 0;
            try
            {
                pressureLossTotalCorrectionAddendum = HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_ADDENDUM).Value.AsDouble;
            }
            catch { }

            Calculator.SetTotalDPCorrectionCoefficients(pressureLossTotalCorrectionCoef, pressureLossTotalCorrectionAddendum);


            // The source gets ES_SOURCE_INDEX, the same index AddElementsRecursively passes as the
            // parent of the starting tree node, so the first element connects to this source.
            Calculator.AddSource(Constants.ES_SOURCE_INDEX);

            // Unlike the correction parameters, the mass flow is read with no try/catch and no
            // unit conversion, for every system type.
            double flowMass = HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_MASS_FLOW).Value.AsDouble;
            Calculator.AddMassFlow(flowMass);
        }

        protected override void AddElementsRecursively()
        {
            // LineTypesIds is reset for each fill, so AddDuctType registers each duct type once
            // per calculation run.
            LineTypesIds = new HashSet<int>();
            TraverseNode_FillData(SystemTree.StartingTreeNode, Constants.ES_SOURCE_INDEX);
        }



        protected override void SaveCalculationID(string calcID)
        {
            CloudElement HVACSystem = new CloudElement(SystemTree.MEPSystem, null);
            // This is the same parameter that GetCalcID reads back.
            HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_CALCULATION_ID).Set(calcID);
        }

        public override int ElementsCountInCalculationResult(dynamic calculationResult)
        {
            // It sums the nine element groups that SaveCalculationResultInternal walks. Each
            // element in them triggers one progress step, so this count matches the number of
            // steps.
            return calculationResult.Ducts.Count + calculationResult.Valves.Count + calculationResult.X_Branches.Count +
              calculationResult.T_Branches.Count + calculationResult.CircularBends.Count + calculationResult.Reductions.Count +
              calculationResult.Terminals.Count + calculationResult.RegulatingTerminals.Count + calculationResult.Taps.Count;
        }

        protected override void SaveCalculationResultInternal(dynamic calculationResult)
        {
            CloudElement HVACSystem = new CloudElement(SystemTree.MEPSystem, null);

            DictCloudParameter PressureLoss = HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS);

            // The end pressure is written for every result, in pascals.
            PressureLoss.Set((double)calculationResult.System.PressureEnd, UnitTypeId.Pascals);

            // When the result has a system end volume flow, only that is written. When it is null,
            // fan pressure, fan volume flow and suctions are written instead.
            if (calculationResult.System.VolumeFlowEnd != null)
            {
                DictCloudParameter VolumeFlow = HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_VOLUME_FLOW);

                VolumeFlow.Set((double)calculationResult.System.VolumeFlowEnd, UnitTypeId.CubicMetersPerSecond);
            }
            else
            {
                DictCloudParameter PsvEnd = HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE);
                PsvEnd.Set((double)calculationResult.System.Psv, UnitTypeId.Pascals);

                DictCloudParameter Lv = HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_VOLUME_FLOW);
                Lv.Set((double)calculationResult.System.Lv, UnitTypeId.CubicMetersPerSecond);

                DictCloudParameter SuctionsEnd = HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_SUCTIONS);
                SuctionsEnd.Set((double)calculationResult.System.SuctionsEnd, UnitTypeId.CubicMetersPerSecond);
            }

            // Each group sets its own progress text once, then advances the bar once per element.
            Interface.Forms.ProgressBar.Instance.SetText(PrivoNo.Resources.Messages.CalculationResultDucts);

            foreach (dynamic duct in calculationResult.Ducts)
            {
                Interface.Forms.ProgressBar.Instance.PerformStep();

                // Result entries carry the integer element ID that was given to the calculator,
                // and it is used to look the Revit element up again.
                PrivoNo.DB.EngineeringSystems.Ventilation.Duct CloudDuct = new PrivoNo.DB.EngineeringSystems.Ventilation.Duct(RevitDocument.GetElement(new ElementId((int)duct.ID)), this);

                // For ducts, valves, branches, bends and taps, the fixed-size flag is recomputed
                // from the element. Reductions, terminals and regulating terminals pass true.
                CloudDuct.SetCalculationResult(duct, CheckElementSizeIsFixed(CloudDuct));
            }

            Interface.Forms.ProgressBar.Instance.SetText(PrivoNo.Resources.Messages.CalculationResultValves);
            foreach (dynamic valve in calculationResult.Valves)
            {
                Interface.Forms.ProgressBar.Instance.PerformStep();

                Damper CloudValve = new Damper(RevitDocument.GetElement(new ElementId((int)valve.ID)), this);

                CloudValve.SetCalculationResult(valve, CheckElementSizeIsFixed(CloudValve));
            }

            Interface.Forms.ProgressBar.Instance.SetText(PrivoNo.Resources.Messages.CalculationResultXBranches);
            foreach (dynamic xBranch in calculationResult.X_Branches)
            {
                Interface.Forms.ProgressBar.Instance.PerformStep();

                X_Branch CloudXBranch = new X_Branch(RevitDocument.GetElement(new ElementId((int)xBranch.ID)), this);
                CloudXBranch.SetCalculationResult(xBranch, CheckElementSizeIsFixed(CloudXBranch));
            }

            Interface.Forms.ProgressBar.Instance.SetText(PrivoNo.Resources.Messages.CalculationResultTBranches);
            foreach (dynamic tBranch in calculationResult.T_Branches)
            {
                Interface.Forms.ProgressBar.Instance.PerformStep();

                T_Branch CloudTBranch = new T_Branch(RevitDocument.GetElement(new ElementId((int)tBranch.ID)), this);
                CloudTBranch.SetCalculationResult(tBranch, CheckElementSizeIsFixed(CloudTBranch));
            }

            Interface.Forms.ProgressBar.Instance.SetText(PrivoNo.Resources.Messages.CalculationResultCircularBends);
            foreach (dynamic circularBend in calculationResult.CircularBends)
            {
                Interface.Forms.ProgressBar.Instance.PerformStep();

                CircularBend CloudCircularBend = new CircularBend(RevitDocument.GetElement(new ElementId((int)circularBend.ID)), this);
                CloudCircularBend.SetCalculationResult(circularBend, CheckElementSizeIsFixed(CloudCircularBend));
            }

            Interface.Forms.ProgressBar.Instance.SetText(PrivoNo.Resources.Messages.CalculationResultReductions);

            foreach (dynamic reduction in calculationResult.Reductions)
            {
                Interface.Forms.ProgressBar.Instance.PerformStep();

                // Each reduction is wrapped in its own try/catch. A failure on one reduction is
                // dropped and the loop moves on; no other group has this guard.
                try
                {
                    Reduction CloudReduction = new Reduction(RevitDocument.GetElement(new ElementId((int)reduction.ID)), this);
                    CloudReduction.SetCalculationResult(reduction, true);
                }
                catch { }
            }

            Interface.Forms.ProgressBar.Instance.SetText(PrivoNo.Resources.Messages.CalculationResultTerminals);

            foreach (dynamic terminal in calculationResult.Terminals)
            {
                Interface.Forms.ProgressBar.Instance.PerformStep();

                Terminal CloudTerminal = new Terminal(RevitDocument.GetElement(new ElementId((int)terminal.ID)), this);
                // Terminals and regulating terminals below are written with the fixed flag set to
                // true.
                CloudTerminal.SetCalculationResult(terminal, true);
            }

            Interface.Forms.ProgressBar.Instance.SetText(PrivoNo.Resources.Messages.CalculationResultRegulatingTerminals);

            foreach (dynamic regulatingTerminal in calculationResult.RegulatingTerminals)
            {
                Interface.Forms.ProgressBar.Instance.PerformStep();

                RegulatingTerminal CloudRegulatingTerminal = new RegulatingTerminal(RevitDocument.GetElement(new ElementId((int)regulatingTerminal.ID)), this);
                CloudRegulatingTerminal.SetCalculationResult(regulatingTerminal, true);
            }

            Interface.Forms.ProgressBar.Instance.SetText(PrivoNo.Resources.Messages.CalculationResultTaps);

            foreach (dynamic tap in calculationResult.Taps)
            {
                Interface.Forms.ProgressBar.Instance.PerformStep();

                Tap CloudTap = new Tap(RevitDocument.GetElement(new ElementId((int)tap.ID)), this);
                CloudTap.SetCalculationResult(tap, CheckElementSizeIsFixed(CloudTap));
            }
        }

        /// <summary>
        /// Возвращает код расчета.
        /// </summary>
        /// <returns></returns>
        public override string GetCalcID()
        {
            CloudElement HVACSystem = new CloudElement(SystemTree.MEPSystem, null);
            // The ID is read from the same system parameter that SaveCalculationID writes.
            string calcID = HVACSystem.GetParameter(CloudParameters.HCP_SYSTEM_CALCULATION_ID).Value.AsText;
            // A null value is turned into an empty string, and an empty stored value is returned
            // as empty.
            if (calcID == null) return "";
            return calcID;
        }


        /// <summary>
        /// Добавляет тип воздуховода в массив воздуховодов.
        /// </summary>
        /// <param name="lineType">тип лини</param>
        /// <param name="dimensionsType">тип профиля</param>
        public void AddDuctType(MEPCurveType lineType, DimensionsType dimensionsType)
        {
            // Types are registered once per run, keyed by the type's integer ID. A second duct of
            // the same type returns here without adding sizes again.
            if (LineTypesIds.Contains(lineType.Id.IntegerValue)) return;
            LineTypesIds.Add(lineType.Id.IntegerValue);

            // Roughness is converted from Revit internal units to metres before it reaches the
            // calculator.
            double roughness = ScalarValueUtils.ConvertFromInternalUnits(lineType.Roughness, UnitTypeId.Meters, false);

            Calculator.AddDuctSegmentType(lineType.Id.IntegerValue, lineType.Name, dimensionsType, roughness, Constants.ES_DEFAULT_DUCT_THERMNAL_CONDUCTIVITY);
            // The document's duct size settings are grouped by shape. The loop skips shapes that
            // do not match the profile and stops after handling the matching one.
            foreach (var ductSizes in Autodesk.Revit.DB.Mechanical.DuctSizeSettings.GetDuctSizeSettings(RevitDocument))
            {
                if (dimensionsType == DimensionsType.RECTANGULAR)
                {
                    if (ductSizes.Key != DuctShape.Rectangular) continue;

                    // Rectangular series are every pairing of a sizing-enabled height with a
                    // sizing-enabled width from the same list. Example: sizes 0.2 and 0.4 m give
                    // four series: 0.2×0.2, 0.4×0.2, 0.2×0.4 and 0.4×0.4.
                    foreach (MEPSize availableHeight in ductSizes.Value)
                    {
                        if (!availableHeight.UsedInSizing) continue;

                        foreach (MEPSize availableWidth in ductSizes.Value)
                        {
                            if (!availableWidth.UsedInSizing) continue;

                            double width = ScalarValueUtils.ConvertFromInternalUnits(availableWidth.NominalDiameter, UnitTypeId.Meters, false);
                            double height = ScalarValueUtils.ConvertFromInternalUnits(availableHeight.NominalDiameter, UnitTypeId.Meters, false);


                            Calculator.AddDuctSegmentSeria(lineType.Id.IntegerValue, DimensionsStructure.CreateDimensionsStructure(DimensionsType.RECTANGULAR, width, height, 0));
                        }
                    }

                    break;
                }
                else if (dimensionsType == DimensionsType.ROUND)
                {
                    // Round series add one entry per sizing-enabled nominal diameter, passing the
                    // diameter as both dimensions.
                    if (ductSizes.Key != DuctShape.Round) continue;


                    foreach (MEPSize availableDiameter in ductSizes.Value)
                    {
                        if (!availableDiameter.UsedInSizing) continue;

                        double diameter = ScalarValueUtils.ConvertFromInternalUnits(availableDiameter.NominalDiameter, UnitTypeId.Meters, false);
                        Calculator.AddDuctSegmentSeria(lineType.Id.IntegerValue, DimensionsStructure.CreateDimensionsStructure(DimensionsType.ROUND, diameter, diameter, 0));
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Добавляет рекурсивно воздуховоды и арматуру в калькулятор.
        /// </summary>
        /// <param name="elementNode">Вершина дерева системы.</param>
        /// <param name="previousElementID">Номер в системе предыдущего воздуховода.</param>
        protected void TraverseNode_FillData(TreeNode elementNode, int previousElementID)
        {

            // The node's integer ID serves as the element's calculator ID and becomes the parent
            // ID passed to each child.
            int elementID = elementNode.Id.IntegerValue;

            // Заполняем входные данные системы сведениями о текущем элементе и связями с предыдущим.
            Element element = RevitDocument.GetElement(elementNode.Id);

            // Element data is added before the connection below, so the calculator already knows
            // the element when it is linked.
            FillDataByElementType(new CloudElement(element, null), previousElementID);

            // In supply systems the link runs from parent to child; in return and exhaust systems
            // it runs from child to parent. For the starting node the parent is ES_SOURCE_INDEX.
            if (!_InverseSystem)
            {
                Calculator.ConnectWithOutputElement(previousElementID, elementID);
            }
            else
            {
                Calculator.ConnectWithOutputElement(elementID, previousElementID);
            }

            // Insulation is added for every node, whatever branch FillDataByElementType took.
            AddInsulation(element);

            // Повторить рекурсивно для дочерних элементов.
            foreach (TreeNode node in elementNode.ChildNodes)
            {
                // Recursion goes depth-first, so call depth grows with the tree depth.
                TraverseNode_FillData(node, elementID);
            }
        }


        /// <summary>
        /// Вызывает подходящий метод заполнения коллекции, перегруженный по типу элемента.
        /// </summary>
        /// <param name="cloudElement">элемент</param>
        /// <param name="previousElementID">id предыдущего элемента</param>
        private void FillDataByElementType(CloudElement cloudElement, int previousElementID)
        {
            // The dispatch compares the runtime class name as a string, so only classes named
            // exactly Duct or FlexDuct take the duct path.
            string typeName = cloudElement.Element.GetType().Name;
            int categoryId = cloudElement.CategoryId;

            // По типу элемента вызывается подходящий метод.
            if (typeName == "Duct" || typeName == "FlexDuct")
            {
                FillDuctData(cloudElement, typeName);
            }
            else if (typeName == "FamilyInstance" && categoryId == (int)BuiltInCategory.OST_DuctTerminal)
            {
                FillTerminalData(cloudElement, categoryId, previousElementID);
            }
            else if (typeName == "FamilyInstance" && categoryId == (int)BuiltInCategory.OST_DuctAccessory &&
                (cloudElement.Is(EquipmentTypes.ET_VENTILATION_DAMPER) || cloudElement.Is(EquipmentTypes.ET_VENTILATION_SMOKE_REMOVAL_DAMPER)))
            {
                FillDamperData(cloudElement);
            }
            else if (typeName == "FamilyInstance" && categoryId == (int)BuiltInCategory.OST_DuctFitting)
            {
                FillFittingData(cloudElement, previousElementID);
            }
            else
            {
                // Everything not matched above, including fitting-category instances of other
                // classes, is added as a temporary element.
                AddTemporaryElement(cloudElement.Id, cloudElement);
            }
        }

        /// <summary>
        /// Добавляет в список воздуховодов данные о воздуховоде.
        /// </summary>
        /// <param name="cloudElement">данные из ревита</param>
        /// <param name="typeName">имя типа</param>
        private void FillDuctData(CloudElement cloudElement, string typeName)
        {
            Element element = cloudElement.Element;

            // Получаем сведения о воздуховоде и его типе, добавляем в входные данные системы.
            DimensionsType dimensionsType = EngineeringSystemUtils.GetDimensionsType(element);

            MEPCurveType ductType;

            // The caller passes only "Duct" or "FlexDuct", so anything that is not "Duct" is cast
            // to FlexDuct.
            if (typeName == "Duct")
            {
                ductType = ((Autodesk.Revit.DB.Mechanical.Duct)element).DuctType;
            }
            else
            {
                ductType = ((FlexDuct)element).FlexDuctType;
            }

            AddDuctType(ductType, dimensionsType);


            // Length comes from the curve length parameter. Top and bottom elevations are the
            // higher and lower endpoint Z values in metres. Example: endpoints at 3.0 m and 2.5 m
            // give top 3.0 and bottom 2.5.
            double length = UnitUtils.ConvertFromInternalUnits(element.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble(), UnitTypeId.Meters);
            Curve curve = ((LocationCurve)element.Location).Curve;
            double topElevation = UnitUtils.ConvertFromInternalUnits(Math.Max(curve.GetEndPoint(0).Z, curve.GetEndPoint(1).Z), UnitTypeId.Meters);
            double bottomElevation = UnitUtils.ConvertFromInternalUnits(Math.Min(curve.GetEndPoint(0).Z, curve.GetEndPoint(1).Z), UnitTypeId.Meters);

            DimensionsStructure dimensionsStructure;
            // Only a ROUND profile reads the diameter parameter. Every other profile type is
            // treated as rectangular and reads width and height.
            if (dimensionsType == DimensionsType.ROUND)
            {
                double diameter = UnitUtils.ConvertFromInternalUnits(element.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble(), UnitTypeId.Meters);
                dimensionsStructure = new RoundDimensionsStructure(diameter, diameter, 0);
            }
            else
            {
                double height = UnitUtils.ConvertFromInternalUnits(element.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble(), UnitTypeId.Meters);
                double width = UnitUtils.ConvertFromInternalUnits(element.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble(), UnitTypeId.Meters);
                // Width and height are each passed twice, the same way the round case repeats the
                // diameter.
                dimensionsStructure = new RectangularDimensionsStructure(width, width, height, height);
            }
            // The equivalent external diameter of the built structure is passed alongside the
            // structure itself.
            AddDuctVent(element, ductType.Id.IntegerValue, length, dimensionsStructure.DiameterEquivalentExternal, topElevation, bottomElevation, CheckElementSizeIsFixed(cloudElement), dimensionsStructure);
        }

        /// <summary>
        /// Добавляет в список воздуховодов данные о терминале.
        /// </summary>
        /// <param name="cloudElement">данные из ревита</param>
        /// <param name="categoryId">категория элемента</param>
        /// <param name="previousElementID">id предыдущего элемента</param>
        private void FillTerminalData(CloudElement cloudElement, int categoryId, int previousElementID)
        {
            // Терминалом может являться клапан дымоудаления.
            if (!cloudElement.Is(EquipmentTypes.ET_VENTILATION_AIR_TERMINAL) && !cloudElement.Is(EquipmentTypes.ET_VENTILATION_SMOKE_REMOVAL_DAMPER))
            {
                // An air terminal or a smoke-removal damper is accepted in the terminal category;
                // anything else stops the calculation.
                throw new KnownErrorException(String.Format(PrivoNo.Resources.KnownErrors.UnknownAirTerminal, cloudElement.Id), "");
            }

            // Получаем сведения о терминале и воздуховоде и добавляем в входные данные системы.
            double volumeFlow = cloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW).ConvertValueTo(Autodesk.Revit.DB.UnitTypeId.CubicMetersPerSecond);
            // A flow at or below EPS is rejected only in DEFAULT mode. Under the proportional mode
            // set for flue systems, a zero-flow terminal is accepted.
            if (volumeFlow <= Constants.EPS && TerminalsVolumeFlowMode == TerminalsVolumeFlowMode.DEFAULT)
            {
                throw new KnownErrorException(String.Format(PrivoNo.Resources.KnownErrors.AirTerminalDoesNotContainVolumeFlow, cloudElement.Id), "");
            }

            // Terminals in a flow-regulator series, and smoke-removal dampers, become regulating
            // terminals. They must carry calculation data text; an empty string raises a known
            // error.
            if (cloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_SERIES_WITH_FLOW_REGULATOR).Value.AsBool || cloudElement.Is(EquipmentTypes.ET_VENTILATION_SMOKE_REMOVAL_DAMPER))
            {

                string calculationData = cloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_CALCULATION_DATA).Value.AsText;
                if (calculationData == "") throw new KnownErrorException(String.Format(PrivoNo.Resources.KnownErrors.ElementDoesNotContainParameter, cloudElement.Id, CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_CALCULATION_DATA]), "");

                string userId = cloudElement.GetCompanyIdAsString();

                // The value 15000 is kept when reading the resistance parameter throws.
                double specificPressureDrop = 15000;
                try
                {
                    specificPressureDrop = cloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_SPECIFIC_SMOKEPROOF_RESISTANCE).Value.AsDouble;
                }
                catch { }


                Calculator.AddRegulatingTerminal(calculationData, userId, cloudElement.Id, specificPressureDrop, volumeFlow, CheckElementSizeIsFixed(cloudElement));
                // The accessory series is set after the terminal is added, under the same element
                // ID.
                GetAndSetDuctAccessorySeria(cloudElement);
            }
            else {
                // Plain air terminals pass their pressure loss in pascals.
                double PressureDrop = cloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).ConvertValueTo(Autodesk.Revit.DB.UnitTypeId.Pascals);

                Calculator.AddAirTerminal(cloudElement.Id, volumeFlow, PressureDrop);
            }

            // In supply systems this adds a link from the terminal back to its parent, on top of
            // the parent-to-terminal link made in TraverseNode_FillData. In inverse systems only
            // the traversal's own link is made.
            if (!_InverseSystem)
            {
                Calculator.ConnectWithOutputElement(cloudElement.Id, previousElementID);
            }
        }

        /// <summary>
        /// Добавляет в список воздуховодов данные о клапане.
        /// </summary>
        /// <param name="cloudElement">данные из ревита</param>
        private void FillDamperData(CloudElement cloudElement)
        {
            string accessorySeries = cloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_SERIES).Value.AsText;
            // The series text is required for a damper, and an empty value raises a known error.
            if (accessorySeries == "") throw new KnownErrorException(String.Format("Значение параметра '{1}' не должно быть пустым. Проверьте, что элемент ID = {0} выгружен из репозитория Northwind.", cloudElement.Id, CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_SERIES]), "");

            // As for regulating terminals, 15000 is kept when reading the resistance parameter
            // throws.
            double specificPressureDrop = 15000;
            try
            {
                specificPressureDrop = cloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_SPECIFIC_SMOKEPROOF_RESISTANCE).Value.AsDouble;
            }
            catch { }

            string userId = cloudElement.GetCompanyIdAsString();

            bool fixedSeria = CheckElementSizeIsFixed(cloudElement);
            Calculator.AddDuctAccessory(accessorySeries, userId, cloudElement.Id, specificPressureDrop, fixedSeria);

            // The accessory is added before its series is set, under the same element ID.
            GetAndSetDuctAccessorySeria(cloudElement);
        }

        private void FillFittingData(CloudElement cloudElement, int previousElementID)
        {
            Element element = cloudElement.Element;



            // The part type is read from the family, not the instance. A family without this
            // parameter stops the calculation.
            Parameter TypeParameter = cloudElement.FamilyInstance.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE);
            if (TypeParameter == null)
            {
                throw new KnownErrorException(string.Format(PrivoNo.Resources.KnownErrors.NoTypeSpecifiedForFitting, cloudElement.Id), "");
            }

            bool useFixedSeria = CheckElementSizeIsFixed(cloudElement);

            PartType partType = (PartType)TypeParameter.AsInteger();
            // Transitions, tees, elbows and crosses get the inverse flag, the parent ID and the
            // base equipment ID. Caps and adjustable taps get only the fixed-size flag. Other part
            // types become temporary elements.
            switch (partType)
            {
                case PartType.Transition:
                    AddReduction(element, _InverseSystem, previousElementID, useFixedSeria, GetBaseEquipmentId(SystemTree.MEPSystem));
                    break;

                case PartType.Tee:
                    Add_T_Branch(element, _InverseSystem, previousElementID, useFixedSeria, GetBaseEquipmentId(SystemTree.MEPSystem));
                    break;

                case PartType.Elbow:
                    AddCircularBend(element, _InverseSystem, previousElementID, useFixedSeria, GetBaseEquipmentId(SystemTree.MEPSystem));
                    break;

                case PartType.Cap:
                    AddCap(element, useFixedSeria, false);
                    break;

                case PartType.TapAdjustable:
                    AddTap(element, useFixedSeria);
                    break;

                case PartType.Cross:
                    Add_X_Branch(element, _InverseSystem, previousElementID, useFixedSeria, GetBaseEquipmentId(SystemTree.MEPSystem));
                    break;

                default:
                    AddTemporaryElement(cloudElement.Id, cloudElement);
                    break;
            }
        }


        /// <summary>
        /// Устанавливает в калькуляторе серию арматуры по имени типоразмера или по модели оборудования.
        /// </summary>
        private void GetAndSetDuctAccessorySeria(CloudElement cloudElement)
        {
            // If the flag parameter cannot be read, it stays false and the family type name is
            // used as the series. When it is true, the equipment model parameter is used instead.
            bool selectSeriaByModelName = false;
            try
            {
                selectSeriaByModelName = cloudElement.GetParameter(CloudParameters.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES).Value.AsBool;

            }
            catch { }

            if (!selectSeriaByModelName)
            {
                Calculator.SetDuctAccessorySeria(cloudElement.Id, ((FamilyInstance)cloudElement.Element).Symbol.Name);
            }
            else
            {
                Calculator.SetDuctAccessorySeria(cloudElement.Id, cloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_MODEL).Value.AsText);
            }
        }
        /// <summary>
        /// Registers an elbow from its two connectors. For each connector it takes the normal,
        /// origin and profile dimensions, finds the neighbouring element ID, works out which side
        /// faces the parent, and sets flow directions from that and the inverse flag before passing
        /// everything to the calculator.
        /// </summary>
        private void AddCircularBend(Element fitting, bool inverse, int parentElementID, bool useFixedSeria, int baseEquipmentId)
        {
            // Получаем соединители.
            ConnectorSet connSet = null;
            Transform transform = null;
            MEPModel mepModel = ((FamilyInstance)fitting).MEPModel;
            if (mepModel != null && mepModel.ConnectorManager != null)
            {
                connSet = mepModel.ConnectorManager.Connectors;
            }

            // Both neighbour IDs start as ES_SOURCE_INDEX. A free end keeps that ID, so an elbow
            // at the start of the tree, whose parent is the source, still finds its parent side.
            int[] id = { Constants.ES_SOURCE_INDEX, Constants.ES_SOURCE_INDEX };
            FlowDirection[] flowDirection = new FlowDirection[2];
            XYZ[] origin = new XYZ[2];
            XYZ[] normal = new XYZ[2];
            DimensionsStructure[] dimensionStructure = new DimensionsStructure[2];

            int i = 0, freeConnectorsCount = 0;
            foreach (Connector conn in connSet)
            {
                // A third connector stops the calculation before any of its data is read.
                if (i == 2) throw new KnownErrorException(string.Format(PrivoNo.Resources.KnownErrors.ResourceManager.GetString("ElbowHasMoreThanTwoConnectors"), fitting.Id.IntegerValue), "");
                // Нормаль и координаты соединителя.
                transform = conn.CoordinateSystem;
                normal[i] = transform.BasisZ;
                origin[i] = transform.Origin;

                // Считывем с Recit-а тип и размеры воздуховода в коннекторе. Заполняем таблицу дименсионсструкутров.
                dimensionStructure[i] = EngineeringSystemUtils.GetDimensionsOfConnector(conn, fitting.Id.IntegerValue);

                Connector connectedConnector = EngineeringSystemUtils.GetConnectedConnector(conn);
                // A connector counts as linked only when it is connected to something other than
                // the base equipment. Its neighbour ID is then the owner of the first End, Curve
                // or Physical reference.
                if (conn.IsConnected && baseEquipmentId != connectedConnector.Owner.Id.IntegerValue)
                {
                    ConnectorSetIterator csi = conn.AllRefs.ForwardIterator();
                    while (csi.MoveNext())
                    {
                        Connector c = csi.Current as Connector;
                        if (c != null)
                        {
                            if (c.ConnectorType == ConnectorType.End || c.ConnectorType == ConnectorType.Curve || c.ConnectorType == ConnectorType.Physical)
                            {
                                id[i] = c.Owner.Id.IntegerValue;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A free end, or one that meets the base equipment, records its origin as the
                    // source location and is counted as free.
                    SourceLocationPoint = conn.Origin;
                    freeConnectorsCount++;
                }
                i++;
            }

            // At most one free end is allowed, and both connectors must be present.
            if (freeConnectorsCount > 1) throw new KnownErrorException(string.Format(PrivoNo.Resources.KnownErrors.ResourceManager.GetString("ElbowHasBeenWrongConnected"), fitting.Id.IntegerValue), "");
            if (i < 2) throw new KnownErrorException(string.Format(PrivoNo.Resources.KnownErrors.ResourceManager.GetString("ElbowHasLessThanTwoConnectors"), fitting.Id.IntegerValue), "");

            int fromIndex = -1;
            // Index 1 is checked first, so if both neighbours carry the parent ID, connector 1 is
            // taken as the parent side.
            if (id[1] == parentElementID)
            {
                fromIndex = 1;
            }
            else if (id[0] == parentElementID)
            {
                fromIndex = 0;
            }
            else
            {
                throw new KnownErrorException(string.Format(PrivoNo.Resources.KnownErrors.ResourceManager.GetString("ElbowHasWrongConnectionsNoExplanation"), fitting.Id.IntegerValue), "");
            }

            // (fromIndex + 1) % 2 picks the other connector: 0 gives 1 and 1 gives 0. Supply marks
            // the parent side FROM; inverse systems mark it TO.
            if (!inverse)
            {
                flowDirection[fromIndex] = FlowDirection.FROM;
                flowDirection[(fromIndex + 1) % 2] = FlowDirection.TO;
            }
            else
            {
                flowDirection[fromIndex] = FlowDirection.TO;
                flowDirection[(fromIndex + 1) % 2] = FlowDirection.FROM;
            }

            // The angle is passed as 0, and each connector's normal is split into separate X, Y
            // and Z arrays indexed by connector.
            double angle = 0;
            double[] directionX = new double[2];
            double[] directionY = new double[2];
            double[] directionZ = new double[2];

            for (int j = 0; j < 2; j++)
            {
                directionX[j] = normal[j].X;
                directionY[j] = normal[j].Y;
                directionZ[j] = normal[j].Z;
            }
            int systemId = GetSystemId((FamilyInstance)fitting);

            // The ids, flow directions and dimension arrays all share the same connector index
            // order.
            Calculator.AddCircularBend(fitting.Id.IntegerValue, angle, directionX, directionY, directionZ, id, flowDirection, dimensionStructure, false, useFixedSeria, systemId);

            // The local resistance coefficient is set after the bend has been added to the
            // calculator.
            SetFittingLocalResistanceCoefficient(fitting);
        }
    }
}
