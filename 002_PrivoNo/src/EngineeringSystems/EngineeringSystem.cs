/*
 * Turns a Revit MEP system into a calculation model and writes the calculation results back into
 * the model. GetSystemJSONData runs a fixed pipeline: the subclass picks the system, the
 * calculator is initialised, then common parameters, the system name, settings and insulations are
 * gathered. After that the subclass walks the elements, and the calculator's accumulated data is
 * returned. The Add* helpers read each element's connectors, resolve the ids of neighbouring
 * elements, check the connection count, set flow directions relative to the parent element and
 * pass everything to the shared calculator. Every free end found along the way overwrites
 * SourceLocationPoint. SaveCalculationResult commits the calculation ID first, then writes the
 * results inside a transaction group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using PrivoNo.DB;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Interface;
using PrivoNo.Interface.Forms;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.Settings;
using PrivoNo.Utils;


namespace PrivoNo.EngineeringSystems
{
    /// <summary>
    /// Abstract base class. Subclasses supply picking, naming, the recursive walk, the result count
    /// and result saving. The base class supplies the connector-to-calculator translation and the
    /// transaction handling.
    /// </summary>
    public abstract class EngineeringSystem
    {
        /// <summary>
        /// Captured from the UI application's active document at construction, together with a
        /// CloudDocument wrapping the same Revit document.
        /// </summary>
        protected readonly UIDocument _RevitUIDocument;
        protected readonly CloudDocument _CloudDocument;

        // Calculator
        protected EngineeringSystemCalculator _calculator;
        /// <summary>
        /// The base constructor never assigns the calculator, so a derived class must set it before
        /// GetSystemJSONData or any Add* method runs. All of those dereference _calculator.
        /// </summary>
        public EngineeringSystemCalculator Calculator { get => _calculator; protected set => _calculator = value; }

        // Type of input of engineering system
        protected CalculationType _CalculationType;

        /// <summary>
        /// Maps a host element id to a single insulation element id. CollectInsulations fills it,
        /// and AddInsulation reads it.
        /// </summary>
        protected Dictionary<int, int> ElementsInsulations = new Dictionary<int, int>();
        /// <summary>
        /// Lets AddInsulation send each insulation type to the calculator only once, however many
        /// elements use it.
        /// </summary>
        protected HashSet<int> InsulationTypes = new HashSet<int>(); // Типы изоляций, имеющиеся в СИ
        /// <summary>
        /// Host element ids whose insulation has already been passed to SetInsulation, so that
        /// revisiting an element does not set it twice.
        /// </summary>
        protected HashSet<int> ElementsWithAddedInsulations = new HashSet<int>();

        public double ExternalTemp { get; private set; } = 20;

        protected MessagesList _Warnings = new MessagesList();
        protected MessagesList _Errors = new MessagesList();

        protected HashSet<int> LineTypesIds;
        protected HashSet<int> LineSegmentsIds;

        /// <summary>
        /// Each Add* method overwrites this with the origin of any connector that has no usable
        /// neighbour. After a walk it therefore holds the last such end visited.
        /// </summary>
        protected internal XYZ SourceLocationPoint;

        /// <summary>
        /// Sorted by RowSettingsKeyModel, so iteration follows that type's ordering. The base
        /// FillHydronicSettings leaves it empty.
        /// </summary>
        public SortedDictionary<RowSettingsKeyModel, Dictionary<string, DoubleConstraint>> HydronicSettings = 
            new SortedDictionary<RowSettingsKeyModel, Dictionary<string, DoubleConstraint>>();

        /// <summary>
        /// The document is read once here. A later change of active document does not affect this
        /// instance.
        /// </summary>
        public EngineeringSystem(UIApplication app, CalculationType calculationType)
        {
            _CalculationType = calculationType;
            _RevitUIDocument = app.ActiveUIDocument;
            _CloudDocument = new CloudDocument(app.ActiveUIDocument.Document);
        }

        // Launch calculation
        // Launch elements collecting (System class's method)
        // Calculate heat load (System class's method)
        public abstract void GetSystemsByPicking(); // Collecting all system's elements and calculating for them calculation setting

        // Get element's(pipe's, for example) MEP system connected with it
        public abstract string GetSystemName();

        // GetCalcID method collecting data and returning CALCID, MAIN CALCID or INNER CALCID for every type of system
        public abstract string GetCalcID();

        // Add common system's properties
        protected abstract void AddSystemCommonParameters();

        // Add system's elements
        protected abstract void AddElementsRecursively();

        // Save calculation results
        // Mode distribution (results changing, warnings adding)   (System class's method)
        // Save to file                                            (System class's method)
        // SaveCalculation
        // remember results from TU or CHECK_PROJECT or EDIT in CalcID
        public abstract int ElementsCountInCalculationResult(dynamic calculationResult);

        /// <summary>
        /// The calculation ID is saved and committed in its own transaction before any result is
        /// written. The ID therefore stays in the model even if saving the results later fails or
        /// is cancelled. The result writes and the hydronic reconnect step then run as separate
        /// transactions inside one group.
        /// </summary>
        public void SaveCalculationResult(dynamic calculationResult, string calcID)
        {
            using (Transaction transaction = new Transaction(RevitDocument, "Saving engineering system calculation ID."))
            {
                try
                {
                    transaction.Start();
                    SaveCalculationID(calcID);
                    transaction.Commit();
                }
                catch (Exception error)
                {
                    transaction.RollBack();
                    // Rethrows after the rollback. The progress bar has not been started yet on
                    // this path, so nothing else needs undoing.
                    throw error;
                }
            }
            // The progress bar's total comes from the subclass's count of elements in the result
            // object.
            ProgressBar.Instance.Start(ElementsCountInCalculationResult(calculationResult), Messages.CalculationResultStartRecording);
            using (TransactionGroup saveGroup = new TransactionGroup(RevitDocument, "Saving engineering system calculation result."))
            {
                saveGroup.Start();
                using (Transaction transaction1 = new Transaction(RevitDocument, "Saving engineering system calculation result."))
                {
                    try
                    {
                        transaction1.Start();
                        // Messages from a previous save are dropped, so the Warnings and Errors
                        // properties show only what this save produced.
                        _Warnings.Clear();
                        _Errors.Clear();
                        SaveCalculationResultInternal(calculationResult);
                        //если ошибки не пусто то ошибка
                        if (_Errors.Count() > 0)
                        {
                            // Any collected error aborts the save. The general catch below logs
                            // the exception, rolls back this transaction, stops the progress bar
                            // and rethrows, so no result values are kept.
                            throw new KnownErrorException(_Errors.GetText(), "");
                        }
                        //если предупреждения не пусты
                        // то покажи предупреждения
                        if (_Warnings.Count() > 0)
                        {
                            // Warnings do not stop the save. They are shown, and the transaction
                            // still commits unless an exception escapes this call.
                            WarningWindow.OpenWarningWindow("Возникло одно или несколько предупреждений", _Warnings.GetText(), new System.OperationCanceledException(), WarningMode.DEFAULT_WARNING);
                        }
                        transaction1.Commit();
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation is absorbed. The results are rolled back and the progress
                        // bar stopped, but execution continues to the reconnect step and
                        // Assimilate without rethrowing.
                        transaction1.RollBack();
                        ProgressBar.Instance.Stop();
                    }
                    catch (Exception error)
                    {
                        Serilog.Log.Debug(error, "Exception occurred: {Message}", error.Message);
                        transaction1.RollBack();
                        ProgressBar.Instance.Stop();
                        throw error;
                    }
                }
                // Only hydronic systems run this step, and it runs whether or not the result
                // transaction committed.
                if (this as HydronicSystem != null)
                {
                    using Transaction transaction2 = new Transaction(RevitDocument, "Reconnect system elements");
                    try
                    {
                        transaction2.Start();
                        ((HydronicSystem)this).RestoreUnionTypes();
                        transaction2.Commit();
                    }
                    catch (Exception error)
                    {
                        Serilog.Log.Debug(error, "Exception occurred: {Message}", error.Message);
                        transaction2.RollBack();
                        // A failure here rethrows before Assimilate. The group is then disposed
                        // unfinished, which makes Revit roll back the transactions committed
                        // inside it.
                        throw;
                    }
                }
                // Merges the committed inner transactions into one undo entry named after the
                // group.
                saveGroup.Assimilate();
            }
            // On the cancellation path Stop has already been called once above, so it runs a
            // second time here.
            ProgressBar.Instance.Stop();
        }

        protected abstract void SaveCalculationResultInternal(dynamic calculationResult);

        protected abstract void SaveCalculationID(string calcID);

        public MessagesList Warnings { get => _Warnings; }
        public MessagesList Errors { get => _Errors; }

        public UIDocument RevitUIDocument
        {
            get => _RevitUIDocument;
        }
        public CloudDocument CloudDocument
        {
            get => _CloudDocument;
        }

        public Document RevitDocument
        {
            // Comes from the CloudDocument wrapper rather than from the UI document, although both
            // were built from the same active document.
            get => _CloudDocument.RevitDocument;
        }

        /// <summary>
        /// Проверяет, имеет ли элемент фиксированный размер
        /// </summary>
        protected internal bool CheckElementSizeIsFixed(CloudElement cloudElement)
        {
            // When the calculator does not size elements for this calculation type, every element
            // counts as fixed size and the parameter is never read.
            if (!_calculator.CalculatingDimensionsRequired(_CalculationType))
                return true;

            bool useFixedSeria = true;
            // Any failure while reading the parameter, such as a missing parameter or value,
            // leaves the default of true.
            try
            {
                useFixedSeria = cloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_FIXED_SIZE).Value.AsBool;
            }
            catch
            {
            }

            return useFixedSeria;
        }

        /// <summary>
        /// Returns 0 for ventilation systems and for systems without base equipment. The Add*
        /// methods treat a neighbour with the returned id as outside the network, so that end
        /// counts as a source end rather than a link.
        /// </summary>
        protected internal int GetBaseEquipmentId(MEPSystem system)
        {
            if (this is VentilationSystem)
                return 0;

            if (system.BaseEquipment == null)
                return 0;

            return system.BaseEquipment.Id.IntegerValue;
        }

        /// <summary>
        /// The order matters. Picking happens before the progress bar appears, and the calculator
        /// is initialised before anything is added to it. Insulations are collected before the
        /// recursive walk, because AddInsulation only looks up the map CollectInsulations builds.
        /// </summary>
        public string GetSystemJSONData()
        {
            GetSystemsByPicking();
            ProgressBar.Instance.Start(Messages.DataCollection);
            InitCalculator();
            AddSystemCommonParameters();
            _calculator.SetSystemName(GetSystemName());
            FillHydronicSettings();
            CollectInsulations();
            AddElementsRecursively();
            ProgressBar.Instance.Stop();
            return _calculator.GetSystemData();
        }

        /// <summary>
        /// If the user picks an insulation element, its host is returned instead, so the walk
        /// always starts from the pipe or duct itself.
        /// </summary>
        protected Element PickElement()
        {
            Reference reference = _RevitUIDocument.Selection.PickObject(ObjectType.Element);
            Element element = RevitDocument.GetElement(reference);
            InsulationLiningBase insulation = element as InsulationLiningBase;
            if (insulation != null)
            {
                element = RevitDocument.GetElement(insulation.HostElementId);
            }

            return element;
        }

        /// <summary>
        /// Derived classes can override this to prepare more than the calculator's own Init.
        /// </summary>
        protected virtual void InitCalculator()
        {
            _calculator.Init();
        }

        protected virtual void FillHydronicSettings()
        {
        }

        /// <summary>
        /// Scans every insulation in the document, not only the picked system. The three
        /// collections are recreated first so that a second run starts empty. When a host has
        /// several insulations, the first one the collector yields is kept: host 100 with
        /// insulations 201 then 202 maps to 201.
        /// </summary>
        protected void CollectInsulations()
        {
            InsulationTypes = new HashSet<int>();
            ElementsInsulations = new Dictionary<int, int>();
            ElementsWithAddedInsulations = new HashSet<int>();
            var collectorInsul = new FilteredElementCollector(RevitDocument);
            foreach (InsulationLiningBase insulation in collectorInsul.OfClass(typeof(InsulationLiningBase)))
            {
                if (!ElementsInsulations.ContainsKey(insulation.HostElementId.IntegerValue))
                {
                    ElementsInsulations.Add(insulation.HostElementId.IntegerValue, insulation.Id.IntegerValue);
                }
            }
        }

        /// <summary>
        /// Only End connectors are used; curve-type connectors are skipped. Each end yields the
        /// owner id of its connected connector, unless that owner is the base equipment or the end
        /// is open. In those cases the end gets Constants.ES_SOURCE_INDEX and its origin becomes
        /// SourceLocationPoint. Example: pipe 500 between fitting 300 and base equipment 10 gives
        /// ids [300, ES_SOURCE_INDEX].
        /// </summary>
        protected internal void AddDuct(Element element, int ductTypeID, double length, bool useFixedSeria, DimensionsStructure dimensions, MEPSystem system, int baseEquipmentId)
        {
            // Trying to cast the element as a MEP curve
            MEPCurve mepCurve = element as MEPCurve;
            ConnectorSet connectors = mepCurve.ConnectorManager.Connectors;

            List<int> newIds = new List<int>();
            foreach (Connector connector in connectors)
            {
                if (connector.ConnectorType == ConnectorType.End)
                {
                    int newID = Constants.ES_SOURCE_INDEX;
                    Connector connectedConnector = EngineeringSystemUtils.GetConnectedConnector(connector);
                    // A connected end whose owner is not the base equipment simply links to that
                    // owner. All other ends fall into the source branch below.
                    if (connectedConnector != null && baseEquipmentId != connectedConnector.Owner.Id.IntegerValue)
                    {
                        newID = connectedConnector.Owner.Id.IntegerValue;
                    }
                    else
                    {
                        // In a system with base equipment only the end at that equipment may be
                        // free; an open end is an error.
                        if (system.BaseEquipment != null && (connectedConnector == null || system.BaseEquipment.Id != connectedConnector.Owner.Id))
                        {
                            // When the system has no base equipment, an open end is accepted
                            // silently as the source. The error is raised only when base equipment
                            // exists and this end is not attached to it.
                            throw new KnownErrorException(
                                string.Format(
                                    KnownErrors.EngineeringSystemBaseEquipmentOpenedConnectors,
                                    system.BaseEquipment.Id.IntegerValue,
                                    system.Name
                                ), ""
                            );
                        }
                        SourceLocationPoint = connector.Origin;
                    }
                    newIds.Add(newID);
                }
            }
            // The check counts End connectors, not connected ones, so a pipe with one open end
            // still yields two ids. Three ends 300, 301 and 302 would produce a message with count
            // 3 and the text "300, 301, 302".
            if (newIds.Count != 2)
            {
                string pipesAttachedIds = "";
                foreach (int newId in newIds)
                {
                    if (pipesAttachedIds != "")
                        pipesAttachedIds += ", ";
                    pipesAttachedIds += newId.ToString();
                }
                throw new KnownErrorException(
                    string.Format(
                        KnownErrors.ResourceManager.GetString("PipeHasMoreThanTwoMainConnections"),
                        element.Id.IntegerValue,
                        newIds.Count,
                        pipesAttachedIds
                    ), ""
                );
            }

            // The neighbour ids are passed in connector iteration order. The system id comes from
            // the curve's own MEPSystem, and the FlexPipe flag marks flexible pipes.
            _calculator.AddDuct(element.Id.IntegerValue, ductTypeID, newIds[0], newIds[1], length, useFixedSeria, dimensions, element is FlexPipe, mepCurve.MEPSystem.Id.IntegerValue);
        }

        /// <summary>
        /// Same end-resolution as AddDuct, but without base-equipment handling. Any connected end
        /// links to its owner, and any open end becomes the source without an error. Hydraulic
        /// diameter and elevations are passed through, with 0 as the final argument.
        /// </summary>
        protected void AddDuctVent(Element element, int ductTypeID, double length, double hydraulicDiameter,  double topElevation, double bottomElevation, bool useFixedSeria, DimensionsStructure dimensions)
        {
            MEPCurve mepCurve = element as MEPCurve;
            ConnectorSet connectors = mepCurve.ConnectorManager.Connectors;

            List<int> newIds = new List<int>();
            foreach (Connector connector in connectors)
            {
                if (connector.ConnectorType == ConnectorType.End)
                {
                    int newID = Constants.ES_SOURCE_INDEX;
                    Connector connectedConnector = EngineeringSystemUtils.GetConnectedConnector(connector);
                    if (connectedConnector != null)
                    {
                        newID = connectedConnector.Owner.Id.IntegerValue;
                    }
                    else
                    {
                        SourceLocationPoint = connector.Origin;
                    }
                    newIds.Add(newID);
                }
            }
            if (newIds.Count != 2)
            {
                string pipesAttachedIds = "";
                foreach (int newId in newIds)
                {
                    if (pipesAttachedIds != "")
                        pipesAttachedIds += ", ";
                    pipesAttachedIds += newId.ToString();
                }
                throw new KnownErrorException(
                    string.Format(
                        KnownErrors.ResourceManager.GetString("PipeHasMoreThanTwoMainConnections"),
                        element.Id.IntegerValue,
                        newIds.Count,
                        pipesAttachedIds
                    ), ""
                );
            }

            _calculator.AddDuctVent(element.Id.IntegerValue, ductTypeID, newIds[0], newIds[1], length, hydraulicDiameter, topElevation, bottomElevation, useFixedSeria, dimensions, 0);
        }

        /// <summary>
        /// Returns without effect when CollectInsulations found no insulation for this element.
        /// Thickness is converted from Revit internal units to metres.
        /// </summary>
        protected void AddInsulation(Element element)
        {
            if (!ElementsInsulations.ContainsKey(element.Id.IntegerValue))
                return;

            InsulationLiningBase insul = (RevitDocument.GetElement(new ElementId(ElementsInsulations[element.Id.IntegerValue])) as InsulationLiningBase);
            double thickness = ScalarValueUtils.ConvertFromInternalUnits(insul.Thickness, UnitTypeId.Meters);
            ElementType insulationType = RevitDocument.GetElement(insul.GetTypeId()) as ElementType;
            
            if(insulationType == null)
            {
                throw new KnownErrorException(
                    string.Format(
                        KnownErrors.NoIsolationTypeSpecifiedForDuct,
                        element.Id.IntegerValue
                    ), ""
                );
            }

            // Each insulation type is registered once, with the thermal conductivity of the
            // material set on the type. Example: pipes 500 and 501 sharing type 77. The first call
            // registers 77 and insulates 500, the second only insulates 501.
            if (!InsulationTypes.Contains(insulationType.Id.IntegerValue))
            {
                InsulationTypes.Add(insulationType.Id.IntegerValue);
                double thermalConductivity = EngineeringSystemUtils.GetMaterialThermalConductivity(RevitDocument.GetElement(insulationType.get_Parameter(BuiltInParameter.MATERIAL_ID_PARAM).AsElementId()) as Material);
                _calculator.AddInsulation(insulationType.Id.IntegerValue, insulationType.Name, thermalConductivity);
            }

            // The type registration above comes before this check, so a repeated visit still
            // returns before calling SetInsulation again.
            if (ElementsWithAddedInsulations.Contains(element.Id.IntegerValue))
                return;

            ElementsWithAddedInsulations.Add(element.Id.IntegerValue);

            _calculator.SetInsulation(element.Id.IntegerValue, insulationType.Id.IntegerValue, thickness);
        }

        /// <summary>
        /// Handles a three-way fitting. For each connector it records the connector's Z axis as a
        /// direction, its dimensions and a neighbour id. The neighbour slot keeps
        /// Constants.ES_SOURCE_INDEX when the connector is unconnected or leads to the base
        /// equipment. The slot holding parentElementID becomes the inflow or outflow side,
        /// depending on inverse.
        /// </summary>
        protected internal void Add_T_Branch(Element fitting, bool inverse, int parentElementID, bool useFixedSeria, int baseEquipmentId)
        {
            ConnectorSet connectors = null;
            Transform transform = null;
            MEPModel mepModel = ((FamilyInstance)fitting).MEPModel;
            if (mepModel != null && mepModel.ConnectorManager != null)
            {
                connectors = mepModel.ConnectorManager.Connectors;
            }

            int[] ids = { Constants.ES_SOURCE_INDEX, Constants.ES_SOURCE_INDEX, Constants.ES_SOURCE_INDEX };
            FlowDirection[] flowDirections = new FlowDirection[3];
            XYZ[] bases = new XYZ[3];
            DimensionsStructure[] allDimensions = new DimensionsStructure[3];
            int i = 0;
            int freeConnectorsCount = 0; // number of connectors not attached to the network
            foreach (Connector connector in connectors)
            {
                // The fourth connector throws before any array is written, so the three-slot
                // arrays are never overrun.
                if (i == 3)
                {
                    throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("TBranchHasMoreThatThreeConnectors"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
                }

                transform = connector.CoordinateSystem;
                bases[i] = transform.BasisZ;
                allDimensions[i] = EngineeringSystemUtils.GetDimensionsOfConnector(connector, fitting.Id.IntegerValue);

                Connector connectedConnector = EngineeringSystemUtils.GetConnectedConnector(connector);
                // The neighbour id is taken from the first connector in AllRefs whose type is End,
                // Curve or FabricationHanger. Logical and other reference types are skipped.
                if (connector.IsConnected && baseEquipmentId != connectedConnector.Owner.Id.IntegerValue)
                {
                    ConnectorSetIterator iterator = connector.AllRefs.ForwardIterator();
                    while (iterator.MoveNext())
                    {
                        if (iterator.Current is Connector nextConnector)
                        {
                            // If no reference matches these types, the slot keeps ES_SOURCE_INDEX
                            // but is not counted as a free connector.
                            if (nextConnector.ConnectorType == ConnectorType.End ||
                                nextConnector.ConnectorType == ConnectorType.Curve ||
                                nextConnector.ConnectorType == ConnectorType.FabricationHanger)
                            {
                                ids[i] = nextConnector.Owner.Id.IntegerValue;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    SourceLocationPoint = connector.Origin;
                    freeConnectorsCount++;
                }
                i++;
            }

            // At most one side of the fitting may be open or lead to base equipment, because only
            // one source end is allowed.
            if(freeConnectorsCount > 1)
            {
                throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("TBranchHasBeenWrongConnected"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
            }

            if (i < 3)
            {
                throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("TBranchHasLessThanThreeConnectors"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
            }
            // Slots are checked from the highest index down, so if the parent appears in two slots
            // the higher one wins. For ids [300, 500, 300] and parent 300, the chosen slot is 2.
            int id = -1;
            if (ids[2] == parentElementID)
            {
                id = 2;
            }
            else if (ids[1] == parentElementID)
            {
                id = 1;
            }
            else if (ids[0] == parentElementID)
            {
                id = 0;
            }
            else
            {
                throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("TBranchHasWrongConnectionsWithNoExplanation"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
            }

            // The parent slot gets FROM and the other two get TO; inverse swaps them. Example:
            // parent in slot 1 without inverse gives [TO, FROM, TO].
            if (!inverse)
            {
                flowDirections[id] = FlowDirection.FROM;
                flowDirections[(id + 1) % 3] = FlowDirection.TO;
                flowDirections[(id + 2) % 3] = FlowDirection.TO;
            }
            else
            {
                flowDirections[id] = FlowDirection.TO;
                flowDirections[(id + 1) % 3] = FlowDirection.FROM;
                flowDirections[(id + 2) % 3] = FlowDirection.FROM;
            }

            // The direction vectors are split into per-axis arrays. They keep the same slot order
            // as ids and allDimensions, so index j describes one connector throughout.
            double[] Xdirs = new double[3];
            double[] Ydirs = new double[3];
            double[] Zdirs = new double[3];
            for (int j = 0; j < 3; j++)
            {
                Xdirs[j] = bases[j].X;
                Ydirs[j] = bases[j].Y;
                Zdirs[j] = bases[j].Z;
            }

            // The system id is 0 unless all connectors that have a system report the same one.
            int systemId = GetSystemId((FamilyInstance)fitting);
            _calculator.Add_T_Branch(fitting.Id.IntegerValue, Xdirs, Ydirs, Zdirs, ids, flowDirections, allDimensions, false, useFixedSeria, systemId);
            SetFittingLocalResistanceCoefficient(fitting);

        }

        /// <summary>
        /// Four-way counterpart of Add_T_Branch, with the same neighbour resolution and validation
        /// over four slots. Example: parent in slot 3 with inverse gives flow directions [FROM,
        /// FROM, FROM, TO].
        /// </summary>
        protected void Add_X_Branch(Element fitting, bool inverse, int parentElementID, bool useFixedSeria, int baseEquipmentId)
        {
            ConnectorSet connectors = null;
            Transform transform = null;
            MEPModel mepModel = ((FamilyInstance)fitting).MEPModel;
            if (mepModel != null && mepModel.ConnectorManager != null)
            {
                connectors = mepModel.ConnectorManager.Connectors;
            }

            int[] ids = { Constants.ES_SOURCE_INDEX, Constants.ES_SOURCE_INDEX, Constants.ES_SOURCE_INDEX, Constants.ES_SOURCE_INDEX };
            FlowDirection[] flowDirections = new FlowDirection[4];
            XYZ[] bases = new XYZ[4];
            DimensionsStructure[] allDimensions = new DimensionsStructure[4];
            int i = 0;
            int freeConnectorsCount = 0; // number of connectors not attached to the network
            foreach (Connector connector in connectors)
            {
                if (i == 4)
                {
                    throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("XBranchHasMoreThanFourConnectors"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
                }

                transform = connector.CoordinateSystem;
                bases[i] = transform.BasisZ;
                allDimensions[i] = EngineeringSystemUtils.GetDimensionsOfConnector(connector, fitting.Id.IntegerValue);

                Connector connectedConnector = EngineeringSystemUtils.GetConnectedConnector(connector);
                if (connector.IsConnected && baseEquipmentId != connectedConnector.Owner.Id.IntegerValue)
                {
                    ConnectorSetIterator iterator = connector.AllRefs.ForwardIterator();
                    while (iterator.MoveNext())
                    {
                        if (iterator.Current is Connector nextConnector)
                        {
                            if (nextConnector.ConnectorType == ConnectorType.End ||
                                nextConnector.ConnectorType == ConnectorType.Curve ||
                                nextConnector.ConnectorType == ConnectorType.FabricationHanger)
                            {
                                ids[i] = nextConnector.Owner.Id.IntegerValue;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    SourceLocationPoint = connector.Origin;
                    freeConnectorsCount++;
                }

                i++;
            }

            if (freeConnectorsCount > 1)
            {
                throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("XBranchHasBeenWrongConnected"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
            }

            if (i < 4)
            {
                throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("XBranchHasLessThanFourConnectors"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
            }
            int id = -1;
            // As in the three-way case, the highest matching slot wins when the parent appears
            // twice.
            if (ids[3] == parentElementID)
            {
                id = 3;
            }
            else if (ids[2] == parentElementID)
            {
                id = 2;
            }
            else if (ids[1] == parentElementID)
            {
                id = 1;
            }
            else if (ids[0] == parentElementID)
            {
                id = 0;
            }
            else
            {
                throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("XBranchHasWrongConnectionsNoExplanation"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
            }

            if (!inverse)
            {
                flowDirections[id] = FlowDirection.FROM;
                flowDirections[(id + 1) % 4] = FlowDirection.TO;
                flowDirections[(id + 2) % 4] = FlowDirection.TO;
                flowDirections[(id + 3) % 4] = FlowDirection.TO;
            }
            else
            {
                flowDirections[id] = FlowDirection.TO;
                flowDirections[(id + 1) % 4] = FlowDirection.FROM;
                flowDirections[(id + 2) % 4] = FlowDirection.FROM;
                flowDirections[(id + 3) % 4] = FlowDirection.FROM;
            }

            double[] Xdirs = new double[4];
            double[] Ydirs = new double[4];
            double[] Zdirs = new double[4];
            for (int j = 0; j < 4; j++)
            {
                Xdirs[j] = bases[j].X;
                Ydirs[j] = bases[j].Y;
                Zdirs[j] = bases[j].Z;
            }
            int systemId = GetSystemId((FamilyInstance)fitting);
            _calculator.Add_X_Branch(fitting.Id.IntegerValue, Xdirs, Ydirs, Zdirs, ids, flowDirections, allDimensions, false, useFixedSeria, systemId);
            SetFittingLocalResistanceCoefficient(fitting);
        }

        /// <summary>
        /// Handles a two-connector transition. Besides the neighbour ids it records the connector
        /// origins, so the fitting's length can be measured between its two ends.
        /// </summary>
        protected internal void AddReduction(Element fitting, bool inverse, int parentElementID, bool useFixedSeria, int baseEquipmentId)
        {
            ConnectorSet connectors = null;
            Transform transform = null;
            MEPModel mepModel = ((FamilyInstance)fitting).MEPModel;
            if (mepModel != null && mepModel.ConnectorManager != null)
            {
                connectors = mepModel.ConnectorManager.Connectors;
            }

            int[] ids = { Constants.ES_SOURCE_INDEX, Constants.ES_SOURCE_INDEX};
            FlowDirection[] flowDirections = new FlowDirection[2];
            XYZ[] bases = new XYZ[2];
            XYZ[] origins = new XYZ[2];

            DimensionsStructure[] allDimensions = new DimensionsStructure[2];
            int i = 0;
            int freeConnectorsCount = 0; // number of connectors not attached to the network
            foreach (Connector connector in connectors)
            {
                if (i == 2)
                {
                    throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("TransitionHasMoreThanTwoConnectors"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
                }

                transform = connector.CoordinateSystem;
                bases[i] = transform.BasisZ;
                origins[i] = transform.Origin;
                allDimensions[i] = EngineeringSystemUtils.GetDimensionsOfConnector(connector, fitting.Id.IntegerValue);

                Connector connectedConnector = EngineeringSystemUtils.GetConnectedConnector(connector);
                if (connector.IsConnected && baseEquipmentId != connectedConnector.Owner.Id.IntegerValue)
                {
                    ConnectorSetIterator iterator = connector.AllRefs.ForwardIterator();
                    while (iterator.MoveNext())
                    {
                        if (iterator.Current is Connector nextConnector)
                        {
                            if (nextConnector.ConnectorType == ConnectorType.End ||
                                nextConnector.ConnectorType == ConnectorType.Curve ||
                                nextConnector.ConnectorType == ConnectorType.FabricationHanger)
                            {
                                ids[i] = nextConnector.Owner.Id.IntegerValue;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    SourceLocationPoint = connector.Origin;
                    freeConnectorsCount++;
                }
                i++;
            }

            if (freeConnectorsCount > 1)
            {
                throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("TransitionHasBeenWrongConnected"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
            }

            if (i < 2)
            {
                throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("TransitionHasLessThanTwoConnectors"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
            }
            int id = -1;
            int testedParentElementID = parentElementID;
            //если подсоединен расчетный элемент, то парент ид - отрицательный, нужно выяснить через original id
            if (parentElementID < 0)
            {
                (_calculator as HydronicSystemCalculator).TryGetElementById(parentElementID, out var additionalElementData);
                var originalElementIDObject = additionalElementData["OriginalID"];
                if(originalElementIDObject != null)
                {
                    testedParentElementID = int.Parse(originalElementIDObject.ToString());
                }
            }

            // Slot 1 is tested first, so a parent connected on both sides is taken as slot 1.
            if (ids[1] == testedParentElementID)
            {
                id = 1;
            }
            else if (ids[0] == testedParentElementID)
            {
                id = 0;
            }
            else
            {
                throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("TransitionHasWrongConnections"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
            }

            if (!inverse)
            {
                flowDirections[id] = FlowDirection.FROM;
                flowDirections[(id + 1) % 2] = FlowDirection.TO;
            }
            else
            {
                flowDirections[id] = FlowDirection.TO;
                flowDirections[(id + 1) % 2] = FlowDirection.FROM;
            }

            DimensionsStructure fromDimensions = null;
            DimensionsStructure toDimensions = null;
            // The two flow directions are always opposite, so exactly one branch matches. Example:
            // parent in slot 1 without inverse gives fromDimensions = allDimensions[1] and
            // toDimensions = allDimensions[0].
            if (flowDirections[0] == FlowDirection.FROM && flowDirections[1] == FlowDirection.TO)
            {
                fromDimensions = allDimensions[0];
                toDimensions = allDimensions[1];
            }
            else if (flowDirections[1] == FlowDirection.FROM && flowDirections[0] == FlowDirection.TO)
            {
                fromDimensions = allDimensions[1];
                toDimensions = allDimensions[0];
            }

            // Distance between the two connector origins, converted from internal feet to metres.
            // Origins 0.5 ft apart give 0.1524 m.
            double length = ScalarValueUtils.ConvertFromInternalUnits(origins[0].DistanceTo(origins[1]), UnitTypeId.Meters);

            // Unlike the branch methods, no system id is looked up here; 0 is passed as the last
            // argument.
            _calculator.AddReduction(fitting.Id.IntegerValue, length, fromDimensions, toDimensions, useFixedSeria, 0);

            SetFittingLocalResistanceCoefficient(fitting);
        }
        /// <summary>
        /// The dimensions come from the last connector iterated. If the fitting has no connector
        /// manager, null dimensions are passed. With useNegativeId and a hydronic calculator, the
        /// cap gets the calculator's next negative id and origId carries the real Revit id;
        /// otherwise origId stays 0.
        /// </summary>
        public void AddCap(Element fitting, bool useFixedSeria, bool useNegativeId = false)
        {
            ConnectorSet connectors = null;

            int systemId = GetSystemId((FamilyInstance)fitting);
            MEPModel mepModel = ((FamilyInstance)fitting).MEPModel;
            if (mepModel?.ConnectorManager != null)
            {
                connectors = mepModel.ConnectorManager.Connectors;
            }

            DimensionsStructure fromDims = null;
            if (connectors != null)
            {
                foreach (Connector connector in connectors)
                {
                    fromDims = EngineeringSystemUtils.GetDimensionsOfConnector(connector, fitting.Id.IntegerValue);
                }
            }

            int useId = fitting.Id.IntegerValue;
            int origId = 0;
            if (useNegativeId)
            {
                HydronicSystemCalculator hydro = this._calculator as HydronicSystemCalculator;
                if (hydro != null)
                {
                    origId = fitting.Id.IntegerValue;
                    useId = hydro.GetNextNegativeId();
                }
            }
            _calculator.AddCap(useId, fromDims, useFixedSeria, systemId, origId);
            SetFittingLocalResistanceCoefficient(fitting);
        }

        /// <summary>
        /// A tap must have every connector connected. A neighbour connected through a Curve
        /// connector is recorded as the duct the tap sits on, and any other neighbour as the end
        /// side. Both kinds must appear, or the same error is raised. When a kind appears more than
        /// once, the last one wins.
        /// </summary>
        protected void AddTap(Element fitting, bool useFixedSeria)
        {
            MEPModel mepModel = ((FamilyInstance)fitting).MEPModel;
            if (mepModel == null || mepModel.ConnectorManager == null)
            {
                throw new KnownErrorException(
                    string.Format(
                        KnownErrors.ResourceManager.GetString("CannotSpecifyTapsDucts"),
                        fitting.Id.IntegerValue
                    ), ""
                );
            }

            bool receivedInEnd = false;
            int endID = 0;
            bool receivedInSupplementary = false;
            int supplementaryID = 0;
            DimensionsStructure endDims = null;
            foreach (Connector connector in mepModel.ConnectorManager.Connectors)
            {
                Connector connectedConnector = EngineeringSystemUtils.GetConnectedConnector(connector);
                if (connectedConnector == null)
                {
                    throw new KnownErrorException(
                        string.Format(
                            KnownErrors.ResourceManager.GetString("CannotSpecifyTapsDucts"),
                            fitting.Id.IntegerValue
                        ), ""
                    );
                }
                if (connectedConnector.ConnectorType == ConnectorType.Curve)
                {
                    receivedInSupplementary = true;
                    supplementaryID = connectedConnector.Owner.Id.IntegerValue;
                }
                else
                {
                    receivedInEnd = true;
                    endID = connectedConnector.Owner.Id.IntegerValue;
                    // The end-side dimensions are read from the tap's own connector, not from the
                    // neighbour's.
                    endDims = EngineeringSystemUtils.GetDimensionsOfConnector(connector, fitting.Id.IntegerValue);
                }
            }

            if (!receivedInEnd || !receivedInSupplementary)
            {
                throw new KnownErrorException(
                    string.Format(
                        KnownErrors.ResourceManager.GetString("CannotSpecifyTapsDucts"),
                        fitting.Id.IntegerValue
                    ), ""
                );
            }

            _calculator.AddTap(fitting.Id.IntegerValue, endDims, endID, supplementaryID, useFixedSeria);
            SetFittingLocalResistanceCoefficient(fitting);
        }

        protected void SetFittingLocalResistanceCoefficient(Element fitting)
        {
        }

        /// <summary>
        /// Pressure loss is read from the element's cloud parameter in pascals. Any failure in
        /// reading it leaves 0. The cast requires the element to be a FamilyInstance.
        /// </summary>
        protected internal void AddTemporaryElement(int currentElementID, CloudElement cloudElement)
        {
            double pressureLoss = 0;
            try
            {
                pressureLoss = cloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).ConvertValueTo(UnitTypeId.Pascals);
            }
            catch
            {
            }

            int systemId = GetSystemId((FamilyInstance)cloudElement.Element);

            _calculator.AddTemporaryElement(currentElementID, pressureLoss, systemId);
        }

        /// <summary>
        /// Collects the distinct MEP system ids across the fitting's connectors, ignoring
        /// connectors without a system. Exactly one id is returned as is. None, several, or a
        /// missing connector manager give 0. Example: connectors in systems 900, 900 and 901 give
        /// the set {900, 901}, so the result is 0.
        /// </summary>
        protected static int GetSystemId(FamilyInstance fitting)
        {
            int systemId = 0;
            MEPModel mepModel = fitting.MEPModel;
            if (mepModel?.ConnectorManager == null)
            {
                return systemId;
            }
            HashSet<int> systemsIds = new HashSet<int>(mepModel.ConnectorManager.Connectors
                .Cast<Connector>()
                .Where(c => c.MEPSystem != null)
                .Select(c => c.MEPSystem.Id.IntegerValue));
            if (systemsIds.Count == 1)
            {
                systemId = systemsIds.First();
            }
            return systemId;
        }
    }
}
