/*
 * Builds small duct systems through the Revit API and runs the ventilation calculation's export
 * and save steps over them. VentilationModel's constructor binds shared parameters to their
 * categories, then creates fitting, terminal and fan symbols. After that it creates round and
 * rectangular duct types whose routing preferences point at those fittings, and it fills the duct
 * size table. NewSystem sets the System property that Duct and Place add elements to, so it must
 * run before either of them, while Start and End hand out duct connectors for joining.
 * VentilationSystemSteps reruns VentilationSystem's JSON export and result save in a fixed order
 * that tests can call.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Newtonsoft.Json.Linq;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Equipment;
using PrivoNo.Parameters;
using PrivoNo.Utils;
using DuctSystemType = Autodesk.Revit.DB.Mechanical.DuctSystemType;

namespace PrivoNo.Tests
{
    /// <summary>
    /// A duct system drawn in a new stand-in project the way a user draws one: the add-in's shared
    /// parameters bound as the attach-parameters command binds them, families whose types carry
    /// their equipment type's parameters (as the family editor commands add them), ducts joined by
    /// fittings the routing preferences give, a fan as base equipment.
    /// </summary>
    internal class VentilationModel
    {
        public readonly Document Doc = Host.NewProject();
        /// <summary>
        /// Each NewSystem call replaces this value, and Duct and Place add to whichever system is
        /// current, so elements created after a second NewSystem go to the new system.
        /// </summary>
        public MechanicalSystem System { get; private set; }
        public readonly DuctType Round, Rectangular;
        public readonly FamilySymbol Elbow, Tee, Transition, Tap, Terminal, Fan;

        public VentilationModel()
        {
            var curves = new[] { BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_FlexDuctCurves };
            var curvesAndFittings = curves.Append(BuiltInCategory.OST_DuctFitting).ToArray();
            // System-level results and smoke removal inputs are bound to the duct system category;
            // ducts, flex ducts and fittings get the element-level codes below.
            Bind(new[] { BuiltInCategory.OST_DuctSystem }, CloudParameters.HCP_SYSTEM_CALCULATION_ID, CloudParameters.HCP_SYSTEM_INLET_TEMPERATURE,
                CloudParameters.HCP_SYSTEM_VOLUME_FLOW, CloudParameters.HCP_SYSTEM_PRESSURE_LOSS, CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID,
                CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_FLOW, CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_DAMPER_WORK_CONFIGURATION,
                CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_COEFFICIENT, CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_ADDENDUM,
                CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE, CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_VOLUME_FLOW,
                CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_SUCTIONS, CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_MASS_FLOW);
            Bind(curves, CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW, CloudParameters.HCP_EQUIPMENT_VELOCITY, CloudParameters.HCP_EQUIPMENT_LINEAR_PRESSURE_LOSS);
            Bind(curvesAndFittings, CloudParameters.HCP_EQUIPMENT_FIXED_SIZE, CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS,
                CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT, CloudParameters.HCP_EQUIPMENT_TEMPERATURE);
            // The split-by-taps flag is bound to rigid ducts alone, not to flex ducts or fittings.
            Bind(new[] { BuiltInCategory.OST_DuctCurves }, CloudParameters.HCP_SPLIT_ELEMENT_BY_TAPS);

            // The fitting symbols must exist before the duct types, because DuctType reads the
            // Elbow, Tee, Tap and Transition ids for its routing rules.
            Elbow = Symbol(BuiltInCategory.OST_DuctFitting, "Elbow", PartType.Elbow);
            Tee = Symbol(BuiltInCategory.OST_DuctFitting, "Tee", PartType.Tee);
            Transition = Symbol(BuiltInCategory.OST_DuctFitting, "Transition", PartType.Transition);
            Tap = Symbol(BuiltInCategory.OST_DuctFitting, "Tap", PartType.TapPerpendicular);
            Terminal = Symbol(BuiltInCategory.OST_DuctTerminal, "Grille", equipment: EquipmentTypes.ET_VENTILATION_AIR_TERMINAL);
            Fan = Symbol(BuiltInCategory.OST_MechanicalEquipment, "Fan", equipment: EquipmentTypes.ET_VENTILATION_FAN);
            Round = DuctType("Round", ConnectorProfileType.Round);
            Rectangular = DuctType("Rectangular", ConnectorProfileType.Rectangular);
            var sizes = DuctSizeSettings.GetDuctSizeSettings(Doc);
            // The last MEPSize argument marks whether a size is used in sizing: 200 mm stays in
            // the round size list but is excluded from sizing, which leaves 315 and 400, while
            // both rectangular sizes are usable.
            foreach (var mm in new[] { 200, 315, 400 })
                sizes.AddSize(DuctShape.Round, new MEPSize(Mm(mm), Mm(mm), Mm(mm), true, mm != 200));
            foreach (var mm in new[] { 200, 300 })
                sizes.AddSize(DuctShape.Rectangular, new MEPSize(Mm(mm), Mm(mm), Mm(mm), true, true));
        }

        /// <summary>A new system the next ducts and instances join.</summary>
        public MechanicalSystem NewSystem(DuctSystemType systemType, string name)
        {
            // The mechanical system type is named after the enum value, and SystemType is set on
            // the created system afterwards.
            System = MechanicalSystem.Create(Doc, new MechanicalSystemType(Doc) { Name = systemType.ToString() }.Id, name);
            System.SystemType = systemType;
            return System;
        }

        /// <summary>
        /// Converts millimetres to Revit's internal feet; for example, Mm(400) ≈ 1.312 ft.
        /// </summary>
        public static double Mm(double mm) => UnitUtils.ConvertToInternalUnits(mm, UnitTypeId.Millimeters);

        static void Bind(BuiltInCategory[] categories, params CloudParameters[] codes)
        {
            foreach (var code in codes)
                ParameterUtils.BindSharedParameterToCategory(Host.UIApp, categories.ToList(), CloudParametersDictionary.Instance[code]);
        }

        /// <summary>
        /// Creates a one-type family in the given category. The part type parameter is written only
        /// for a real part. An equipment type gets its type-level parameters plus the equipment
        /// type name, which Place later parses back.
        /// </summary>
        public FamilySymbol Symbol(BuiltInCategory category, string name, PartType part = PartType.Undefined, EquipmentTypes? equipment = null)
        {
            var family = new Family(Doc, name) { FamilyCategory = Doc.Settings.Categories[category] };
            if (part != PartType.Undefined)
                family.AddParameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE, StorageType.Integer).Set((int)part);
            var symbol = new FamilySymbol(family, name);
            symbol.Activate();
            if (equipment != null)
            {
                // Only type parameters go on the symbol here; Place adds the instance ones to each
                // placed instance.
                foreach (var code in EquipmentTypesDictionary.Instance[equipment.Value].Parameters.Where(c => !CloudParametersDictionary.Instance[c].IsInstanceParam))
                    symbol.AddParameter(CloudParametersDictionary.Instance[code].Definition);
                // The enum member's name is stored so that Enum.TryParse in Place can recover it;
                // the lookup needs this parameter to be among those just added.
                symbol.LookupParameter(Resources.Parameters.HCP_EQUIPMENT_TYPE).Set(equipment.ToString());
            }
            return symbol;
        }

        DuctType DuctType(string name, ConnectorProfileType shape)
        {
            // Roughness is 0.1 mm. The rules give an elbow, a tee and then a tap for junctions,
            // and the transition fitting that the split test expects between split pieces.
            var type = new DuctType(Doc) { Name = name, Shape = shape, Roughness = Mm(0.1) };
            var routing = type.RoutingPreferenceManager;
            routing.AddRule(RoutingPreferenceRuleGroupType.Elbows, new RoutingPreferenceRule(Elbow.Id, ""));
            routing.AddRule(RoutingPreferenceRuleGroupType.Junctions, new RoutingPreferenceRule(Tee.Id, ""));
            routing.AddRule(RoutingPreferenceRuleGroupType.Junctions, new RoutingPreferenceRule(Tap.Id, ""));
            routing.AddRule(RoutingPreferenceRuleGroupType.Transitions, new RoutingPreferenceRule(Transition.Id, ""));
            return type;
        }

        /// <summary>A duct of the system between two points (feet), sized in millimetres: one size
        /// for a round duct, width and height for a rectangular one.</summary>
        public Duct Duct(XYZ start, XYZ end, params double[] mm)
        {
            // One size picks the round type and sets its diameter, while two or more pick the
            // rectangular type with mm[0] as width and mm[1] as height; any further values are
            // ignored. With no size, mm[0] throws. NewSystem must have run first because the
            // system's type id is read here.
            var duct = Autodesk.Revit.DB.Mechanical.Duct.Create(Doc, System.GetTypeId(), (mm.Length == 1 ? Round : Rectangular).Id, ElementId.InvalidElementId, start, end);
            if (mm.Length == 1)
                duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).Set(Mm(mm[0]));
            else
            {
                duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).Set(Mm(mm[0]));
                duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).Set(Mm(mm[1]));
            }
            // All of the duct's connectors are added, so both of its ends belong to the system.
            System.AddElement(duct, duct.ConnectorManager.Connectors.ToArray());
            return duct;
        }

        /// <summary>A family instance of the system joined to the given duct ends by connectors of
        /// its own; an equipment type's instance parameters come with it.</summary>
        public FamilyInstance Place(FamilySymbol symbol, params Connector[] ends)
        {
            // The instance sits at the first end's origin, so at least one end is required.
            // Instance parameters are added only when the symbol's equipment type text parses as
            // EquipmentTypes; without that parameter the null text fails to parse and no
            // parameters are added.
            var instance = new FamilyInstance(Doc, symbol, ends[0].Origin);
            if (Enum.TryParse(symbol.LookupParameter(Resources.Parameters.HCP_EQUIPMENT_TYPE)?.AsString(), out EquipmentTypes type))
                foreach (var code in EquipmentTypesDictionary.Instance[type].Parameters.Where(c => CloudParametersDictionary.Instance[c].IsInstanceParam))
                    instance.AddParameter(CloudParametersDictionary.Instance[code].Definition);
            foreach (var end in ends)
            {
                // Each new connector copies the duct end's shape, origin and sizes and faces the
                // opposite way (BasisZ negated), so the pair lines up before ConnectTo joins them;
                // the instance is added to the system once per end.
                var own = instance.MEPModel.ConnectorManager.Add(new Connector(instance, Domain.DomainHvac, end.Shape, end.Origin, end.CoordinateSystem.BasisZ.Negate())
                    { Radius = end.Radius, Width = end.Width, Height = end.Height });
                own.ConnectTo(end);
                System.AddElement(instance, own);
            }
            return instance;
        }

        /// <summary>
        /// Start takes the first connector and End the second; tests use them as the start and end
        /// points given to Duct.
        /// </summary>
        public static Connector Start(MEPCurve curve) => curve.ConnectorManager.Connectors.First();
        public static Connector End(MEPCurve curve) => curve.ConnectorManager.Connectors.ElementAt(1);
    }

    /// <summary>
    /// A ventilation system whose steps run as VentilationSystem's public methods run them, less the
    /// progress window those methods name (it cannot load here).
    /// </summary>
    internal class VentilationSystemSteps : VentilationSystem
    {
        /// <summary>
        /// Takes the same arguments as the base constructor, with the application taken from
        /// Host.UIApp.
        /// </summary>
        public VentilationSystemSteps(CalculationType calculationType, bool isFlueSystem) : base(Host.UIApp, calculationType, isFlueSystem) { }

        /// <summary>Stands in for GetSystemJSONData.</summary>
        public JObject GetSystemJSONDataSteps()
        {
            // The system is chosen through the selection, so a test enqueues the element to pick
            // before calling; the remaining steps run in this fixed order, and the calculator's
            // text is parsed as a JObject.
            GetSystemsByPicking();
            InitCalculator();
            AddSystemCommonParameters();
            _calculator.SetSystemName(GetSystemName());
            FillHydronicSettings();
            CollectInsulations();
            AddElementsRecursively();
            return JObject.Parse(_calculator.GetSystemData());
        }

        /// <summary>Stands in for SaveCalculationResult with SaveCalculationResultInternal's
        /// writes for the system, ducts, elbows, tees and terminals.</summary>
        public void SaveCalculationResultSteps(dynamic result, string calcId)
        {
            // The calculation id gets its own committed transaction, so it stays even when the
            // result transaction below rolls back; a test checks that a failed save still leaves
            // the new id.
            using (var transaction = new Transaction(RevitDocument, "id"))
            {
                transaction.Start();
                SaveCalculationID(calcId);
                transaction.Commit();
            }
            using var save = new Transaction(RevitDocument, "result");
            save.Start();
            try
            {
                var system = new DB.CloudElement(SystemTree.MEPSystem, null);
                // The system takes the result's end pressure in pascals and its end volume flow in
                // cubic metres per second.
                system.GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS).Set((double)result.System.PressureEnd, UnitTypeId.Pascals);
                system.GetParameter(CloudParameters.HCP_SYSTEM_VOLUME_FLOW).Set((double)result.System.VolumeFlowEnd, UnitTypeId.CubicMetersPerSecond);
                foreach (dynamic duct in result.Ducts)
                {
                    // IDs arrive as integers, and an ID with no element ends in an exception,
                    // which the test expects as ArgumentException. Entries earlier in the lists
                    // have already been written by then, and the rollback below undoes them.
                    var element = new DB.EngineeringSystems.Ventilation.Duct(RevitDocument.GetElement(new ElementId((int)duct.ID)), this);
                    element.SetCalculationResult(duct, CheckElementSizeIsFixed(element));
                }
                foreach (dynamic bend in result.CircularBends)
                {
                    var element = new DB.EngineeringSystems.Ventilation.CircularBend(RevitDocument.GetElement(new ElementId((int)bend.ID)), this);
                    element.SetCalculationResult(bend, CheckElementSizeIsFixed(element));
                }
                foreach (dynamic tee in result.T_Branches)
                {
                    var element = new DB.EngineeringSystems.Ventilation.T_Branch(RevitDocument.GetElement(new ElementId((int)tee.ID)), this);
                    element.SetCalculationResult(tee, CheckElementSizeIsFixed(element));
                }
                foreach (dynamic terminal in result.Terminals)
                    new DB.EngineeringSystems.Ventilation.Terminal(RevitDocument.GetElement(new ElementId((int)terminal.ID)), this).SetCalculationResult(terminal, true);
                save.Commit();
            }
            catch
            {
                // Any failure rolls back every write made in this transaction and then rethrows to
                // the caller.
                save.RollBack();
                throw;
            }
        }
    }
}
