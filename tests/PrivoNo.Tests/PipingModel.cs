/*
 * PipingModel builds small piping models for the tests. Each instance opens a fresh project
 * through Host, binds the add-in's parameters per category, and creates the steel segment, pipe
 * type and flex type. Systems, Place, Port, Pipe and Flex then build individual elements. Hydronic
 * and Vrf compose them into the two test layouts and queue P1 as the user's pick. Systems must run
 * before Port, Pipe or Flex, because those add elements to Supply or Return. Positions are XYZ
 * values in feet, while sizes go through Mm.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using PrivoNo.DB;
using PrivoNo.Equipment;
using PrivoNo.Parameters;
using PrivoNo.Utils;
using static PrivoNo.Parameters.CloudParameters;

namespace PrivoNo.Tests
{
    /// <summary>
    /// Builds small piping models in a new project: the add-in's shared parameters bound to the
    /// categories as the add-in binds them, one pipe type whose routing preferences give a steel
    /// segment (DN15..DN25), water as the fluid, supply and return piping systems sharing their
    /// base equipment, and families typed by HCP_EQUIPMENT_TYPE. Lengths in feet, sizes in mm.
    /// </summary>
    internal class PipingModel
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so every model gets a new active
        /// document before any binding or type is created.
        /// </summary>
        public readonly Document Doc = Host.NewProject();
        public readonly PipeType PipeType;
        public readonly FlexPipeType FlexPipeType;
        public readonly PipeSegment Segment;
        /// <summary>
        /// Supply and Return remain null until Systems is called.
        /// </summary>
        public PipingSystem Supply, Return;

        public PipingModel()
        {
            // Categories are gathered per code, so each code gets one bind call listing all of its
            // categories. Distinct removes a category added twice, for example when an equipment
            // type repeats a fitting parameter.
            var bindings = new Dictionary<CloudParameters, List<BuiltInCategory>>();
            void To(BuiltInCategory category, IEnumerable<CloudParameters> codes)
            {
                foreach (var code in codes)
                    (bindings.TryGetValue(code, out var list) ? list : bindings[code] = new()).Add(category);
            }
            // Pipes and flex pipes get the same set of parameters.
            foreach (var curves in new[] { BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_FlexPipeCurves })
                To(curves, new[] { HCP_EQUIPMENT_VOLUME_FLOW, HCP_EQUIPMENT_VELOCITY, HCP_EQUIPMENT_LINEAR_PRESSURE_LOSS, HCP_EQUIPMENT_FIXED_SIZE,
                    HCP_EQUIPMENT_PRESSURE_LOSS, HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT, HCP_EQUIPMENT_TEMPERATURE, HCP_SPLIT_ELEMENT_BY_TAPS, HCP_EQUIPMENT_COOLING_POWER, HCP_EQUIPMENT_HEATING_POWER });
            To(BuiltInCategory.OST_PipeFitting, new[] { HCP_EQUIPMENT_FIXED_SIZE, HCP_EQUIPMENT_PRESSURE_LOSS, HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT, HCP_EQUIPMENT_TEMPERATURE });
            To(BuiltInCategory.OST_PipingSystem, new[] { HCP_SYSTEM_CALCULATION_ID, HCP_VRF_SYSTEM_FREON_CHARGE });
            To(BuiltInCategory.OST_ProjectInformation, new[] { HCP_HYDRAULIC_SYSTEM_CALCULATION_SETTINGS, HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE,
                HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE, HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE, HCP_VRF_SYSTEM_COOLING_HUMIDITY, HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE,
                HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE, HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE, HCP_VRF_SYSTEM_HEATING_HUMIDITY });
            // Refnet parameters come from the equipment-type dictionary and are bound to pipe
            // fittings, because refnets are placed as fittings.
            To(BuiltInCategory.OST_PipeFitting, EquipmentTypesDictionary.Instance[EquipmentTypes.ET_VRF_REFNET].Parameters);
            foreach (var type in new[] { EquipmentTypes.ET_HEATING_HEATING_TERMINAL, EquipmentTypes.ET_CHF_FANCOIL, EquipmentTypes.ET_VRF_INDOOR_UNIT, EquipmentTypes.ET_VRF_OUTDOOR_UNIT })
                To(BuiltInCategory.OST_MechanicalEquipment, EquipmentTypesDictionary.Instance[type].Parameters);
            foreach (var type in new[] { EquipmentTypes.ET_HYDRAULICS_REGULATING_VALVE, EquipmentTypes.ET_HEATING_COLLECTOR })
                To(BuiltInCategory.OST_PipeAccessory, EquipmentTypesDictionary.Instance[type].Parameters);
            foreach (var (code, categories) in bindings)
                ParameterUtils.BindSharedParameterToCategory(Host.UIApp, categories.Distinct().ToList(), CloudParametersDictionary.Instance[code]);

            // The steel's thermal conductivity of 58 W/(m·K) is converted to internal units; the
            // export test reads it back as "58".
            var steel = new Material(Doc, "Steel") { ThermalAssetId = new PropertySetElement(Doc, new ThermalAsset(ThermalMaterialType.Solid, UnitUtils.ConvertToInternalUnits(58, UnitTypeId.WattsPerMeterKelvin))).Id };
            // The sizes are nominal, inner and outer diameters in mm: DN15 is 16/21.3, DN20 is
            // 21.6/26.9 and DN25 is 27.2/33.7.
            Segment = PipeSegment.Create(Doc, steel.Id, ElementId.InvalidElementId, new[] { Size(15, 16, 21.3), Size(20, 21.6, 26.9), Size(25, 27.2, 33.7) });
            Segment.Name = "Steel - GOST";
            Segment.Roughness = UnitUtils.ConvertToInternalUnits(0.2, UnitTypeId.Millimeters);
            PipeType = new PipeType(Doc) { Name = "Steel pipe" };
            // The only routing rule is a segment rule, so pipes of this type take their sizes from
            // the steel segment.
            PipeType.RoutingPreferenceManager.AddRule(RoutingPreferenceRuleGroupType.Segments, new RoutingPreferenceRule(Segment.Id, ""));
            // The flex type has no segment and copies the segment's 0.2 mm roughness.
            FlexPipeType = new FlexPipeType(Doc) { Name = "Flex pipe", Roughness = Segment.Roughness };
        }

        /// <summary>
        /// Every size is converted from mm, and both flags are passed as true.
        /// </summary>
        static MEPSize Size(double nominal, double inner, double outer) => new MEPSize(Mm(nominal), Mm(inner), Mm(outer), true, true);
        /// <summary>
        /// This converts mm to internal feet; for example, 20 mm becomes 20 / 304.8, about 0.0656
        /// ft.
        /// </summary>
        public static double Mm(double mm) => UnitUtils.ConvertToInternalUnits(mm, UnitTypeId.Millimeters);
        public static XYZ P(double x, double y, double z = 0) => new XYZ(x, y, z);

        /// <summary>Supply and return piping systems of the given fluid temperatures (°C), water as
        /// their fluid, sharing the base equipment.</summary>
        public void Systems(FamilyInstance baseEquipment, double supplyCelsius, double returnCelsius)
        {
            var water = new FluidType(Doc, "Water");
            // Each row gives a temperature (°C), density (kg/m³) and viscosity (Pa·s), and each
            // value is converted to internal units. The export reports the densities back as
            // 999.7, 988.1 and 971.8.
            foreach (var (t, density, viscosity) in new[] { (10.0, 999.7, 0.001307), (50.0, 988.1, 0.000547), (80.0, 971.8, 0.000355) })
                water.AddTemperature(new FluidTemperature(UnitUtils.ConvertToInternalUnits(t, UnitTypeId.Celsius),
                    UnitUtils.ConvertToInternalUnits(viscosity, UnitTypeId.PascalSeconds), UnitUtils.ConvertToInternalUnits(density, UnitTypeId.KilogramsPerCubicMeter)));
            PipingSystem System(PipeSystemType kind, string name, double celsius)
            {
                // Each system gets its own system type, carrying its own fluid temperature and the
                // shared water fluid.
                var type = new PipingSystemType(Doc) { Name = name, FluidType = water.Id, FluidTemperature = UnitUtils.ConvertToInternalUnits(celsius, UnitTypeId.Celsius) };
                var system = PipingSystem.Create(Doc, type.Id, name);
                system.SystemType = kind;
                // Both systems point at the same base equipment, which the open-connector error
                // names.
                system.BaseEquipment = baseEquipment;
                return system;
            }
            Supply = System(PipeSystemType.SupplyHydronic, "Supply", supplyCelsius);
            Return = System(PipeSystemType.ReturnHydronic, "Return", returnCelsius);
        }

        /// <summary>A placed family instance of the category; fittings carry their part type, equipment
        /// its HCP_EQUIPMENT_TYPE. More type names give more types of the same family.</summary>
        public FamilyInstance Place(BuiltInCategory category, XYZ at, PartType part = PartType.Undefined, EquipmentTypes? type = null, params string[] typeNames)
        {
            // A new family is created on every call, and six hex characters of a new GUID keep
            // family names distinct when a category repeats.
            var family = new Family(Doc, category + " " + Guid.NewGuid().ToString("N")[..6]) { FamilyCategory = Doc.Settings.Categories[category] };
            // The part type is written to both built-in part-type parameters.
            family.AddParameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE, StorageType.Integer).Set((int)part);
            family.AddParameter(BuiltInParameter.RBS_FAMILY_CONTENT_PART_TYPE, StorageType.Integer).Set((int)part);
            // With no names given, the family gets a single "Standard" type. The instance always
            // starts on the first type.
            var symbols = (typeNames.Length == 0 ? new[] { "Standard" } : typeNames).Select(n => new FamilySymbol(family, n)).ToList();
            var instance = new FamilyInstance(Doc, symbols[0], at);
            // The equipment type is stored as the enum member's name.
            if (type != null)
                Set(instance, HCP_EQUIPMENT_TYPE, type.ToString());
            return instance;
        }

        /// <summary>Sets a cloud parameter through the add-in's CloudElement (type parameters land on
        /// the family type); doubles are given in the unit named.</summary>
        public static void Set(Element element, CloudParameters code, object value, ForgeTypeId unit = null)
        {
            var parameter = new CloudElement(element).GetParameter(code);
            // This dispatches on the runtime type. Only doubles take the unit, and any value that
            // is not a double, int or bool is cast to string, so another type throws
            // InvalidCastException.
            switch (value)
            {
                case double d: parameter.Set(d, unit); break;
                case int i: parameter.Set(i); break;
                case bool b: parameter.Set(b); break;
                default: parameter.Set((string)value); break;
            }
        }

        /// <summary>A round piping connector on the element, in the system given.</summary>
        public Connector Port(FamilyInstance owner, PipingSystem system, XYZ at, XYZ direction, double mm = 20)
        {
            // The radius is half the diameter, so the 20 mm default gives 10 mm. The connector is
            // then added to the system given.
            var connector = owner.MEPModel.ConnectorManager.Add(new Connector(owner, Domain.DomainPiping, ConnectorProfileType.Round, at, direction) { Radius = Mm(mm) / 2 });
            system.AddElement(owner, connector);
            return connector;
        }

        /// <summary>A pipe of the model's type from one connector to another (or to a point), joined at
        /// both ends, in the system given.</summary>
        public Pipe Pipe(PipingSystem system, Connector from, Connector to, double mm = 20) => Pipe(system, from, to.Origin, to, mm);

        /// <summary>
        /// The pipe runs from the from-connector's origin to the end point. When no to-connector is
        /// given, its far end stays open until something else joins it.
        /// </summary>
        public Pipe Pipe(PipingSystem system, Connector from, XYZ end, Connector to = null, double mm = 20) =>
            Join(system, Autodesk.Revit.DB.Plumbing.Pipe.Create(Doc, system.GetTypeId(), PipeType.Id, ElementId.InvalidElementId, from.Origin, end), from, to, mm);

        /// <summary>A flex pipe of the model's flex type from one connector to another, as Pipe.</summary>
        public FlexPipe Flex(PipingSystem system, Connector from, Connector to, double mm = 20)
        {
            var pipe = new FlexPipe(Doc, from.Origin, to.Origin);
            // The flex pipe is created first and then switched to the model's flex type.
            pipe.ChangeTypeId(FlexPipeType.Id);
            return Join(system, pipe, from, to, mm);
        }

        T Join<T>(PipingSystem system, T pipe, Connector from, Connector to, double mm) where T : MEPCurve
        {
            // Every pipe connector is added to the system. The start is joined to the
            // from-connector, and the end only when a to-connector is given.
            pipe.Diameter = Mm(mm);
            system.AddElement(pipe, pipe.ConnectorManager.Connectors.ToArray());
            Start(pipe).ConnectTo(from);
            to?.ConnectTo(End(pipe));
            return pipe;
        }

        /// <summary>
        /// Hydronic or Vrf fills these fields; any that a layout does not use stay null.
        /// </summary>
        public FamilyInstance Boiler, Union, Tee, Elbow, Valve, Collector, Unit1, Unit2;
        public Pipe P1, P2, P3, P4, P5, P6, P8;
        public FlexPipe P7;

        /// <summary>
        /// Two-pipe system: boiler (or chiller) → union → P1 → tee; run P2 → elbow → P3 → unit 1;
        /// branch P4 → regulating valve → P5 → unit 2; returns P6, P7 (a flex pipe) → collector
        /// branches 1, 2 → P8 → boiler. Units are radiators (80/60 °C) or fan coils (7/12 °C). The
        /// boiler also has its power connector, in no system. The user's pick (P1) is queued.
        /// </summary>
        public static PipingModel Hydronic(bool fanCoils = false)
        {
            var m = new PipingModel();
            var unitType = fanCoils ? EquipmentTypes.ET_CHF_FANCOIL : EquipmentTypes.ET_HEATING_HEATING_TERMINAL;
            m.Boiler = m.Place(BuiltInCategory.OST_MechanicalEquipment, P(0, 0));
            // The supply and return temperatures are 80/60 °C for radiators or 7/12 °C for fan
            // coils.
            m.Systems(m.Boiler, fanCoils ? 7 : 80, fanCoils ? 12 : 60);
            PipingSystem s = m.Supply, r = m.Return;
            var boilerOut = m.Port(m.Boiler, s, P(0, 0), XYZ.BasisX);
            var boilerIn = m.Port(m.Boiler, r, P(0, -2), XYZ.BasisX);
            // The electrical connector has an Invalid profile and is added to no system.
            m.Boiler.MEPModel.ConnectorManager.Add(new Connector(m.Boiler, Domain.DomainElectrical, ConnectorProfileType.Invalid, P(0, -1), XYZ.BasisZ));

            m.Union = m.Place(BuiltInCategory.OST_PipeFitting, P(0.5, 0), PartType.Union);
            // The union's inlet sits at the boiler's origin and is joined to the boiler outlet. P1
            // leaves from the union's outlet and ends open until the tee joins it.
            m.Port(m.Union, s, P(0, 0), -XYZ.BasisX).ConnectTo(boilerOut);
            m.P1 = m.Pipe(s, m.Port(m.Union, s, P(1, 0), XYZ.BasisX), P(10, 0));
            m.Tee = m.Place(BuiltInCategory.OST_PipeFitting, P(10, 0), PartType.Tee);
            m.Port(m.Tee, s, P(10, 0), -XYZ.BasisX).ConnectTo(End(m.P1));
            m.P2 = m.Pipe(s, m.Port(m.Tee, s, P(10, 0), XYZ.BasisX), P(20, 0));
            // The branch port is created third, after the inlet and the run port, which sets the
            // order of the tee's Ends.
            var branch = m.Port(m.Tee, s, P(10, 0), XYZ.BasisY);
            m.Elbow = m.Place(BuiltInCategory.OST_PipeFitting, P(20, 0), PartType.Elbow);
            m.Port(m.Elbow, s, P(20, 0), -XYZ.BasisX).ConnectTo(End(m.P2));
            // Unit 1 gets two types, so that the radiator answer can later switch it to
            // "600x1000".
            m.Unit1 = m.Place(BuiltInCategory.OST_MechanicalEquipment, P(20, 10), type: unitType, typeNames: new[] { "600x500", "600x1000" });
            m.P3 = m.Pipe(s, m.Port(m.Elbow, s, P(20, 0), XYZ.BasisY), m.Port(m.Unit1, s, P(20, 10), -XYZ.BasisY));
            m.Valve = m.Place(BuiltInCategory.OST_PipeAccessory, P(10, 5.5), type: EquipmentTypes.ET_HYDRAULICS_REGULATING_VALVE, typeNames: new[] { "DN20", "DN15" });
            // The valve's inlet is at y=5 and its outlet at y=6, either side of its placement
            // point.
            m.P4 = m.Pipe(s, branch, m.Port(m.Valve, s, P(10, 5), -XYZ.BasisY));
            m.Unit2 = m.Place(BuiltInCategory.OST_MechanicalEquipment, P(10, 10), type: unitType);
            m.P5 = m.Pipe(s, m.Port(m.Valve, s, P(10, 6), XYZ.BasisY), m.Port(m.Unit2, s, P(10, 10), -XYZ.BasisY));

            m.Collector = m.Place(BuiltInCategory.OST_PipeAccessory, P(6, -2), type: EquipmentTypes.ET_HEATING_COLLECTOR);
            // The collector's main port points up at z=1, and its branch ports point down at z=-1.
            // The main port is created first, but P8 is piped from it only after both branches.
            var main = m.Port(m.Collector, r, P(5, -2, 1), XYZ.BasisZ);
            m.P6 = m.Pipe(r, m.Port(m.Unit1, r, P(21, 10), -XYZ.BasisY), m.Port(m.Collector, r, P(6, -2, -1), -XYZ.BasisZ));
            m.P7 = m.Flex(r, m.Port(m.Unit2, r, P(11, 10), -XYZ.BasisY), m.Port(m.Collector, r, P(7, -2, -1), -XYZ.BasisZ));
            m.P8 = m.Pipe(r, main, boilerIn);

            foreach (var unit in new[] { m.Unit1, m.Unit2 })
            {
                // Both units get 2000 Pa of pressure loss, 1500 W of power and 0.0001 m³/s of
                // flow.
                Set(unit, HCP_EQUIPMENT_PRESSURE_LOSS, 2000.0, UnitTypeId.Pascals);
                Set(unit, fanCoils ? HCP_EQUIPMENT_COOLING_POWER : HCP_EQUIPMENT_HEATING_POWER, 1500.0, UnitTypeId.Watts);
                Set(unit, HCP_EQUIPMENT_VOLUME_FLOW, 0.0001, UnitTypeId.CubicMetersPerSecond);
            }
            Set(m.Valve, HCP_EQUIPMENT_SERIES, "MVR");
            Set(m.Valve, HCP_EQUIPMENT_MODEL, "MVR 20");
            Set(m.Valve, HCP_COMPANYID, 7);
            Set(m.Collector, HCP_RETURN_VALVE_SERIES, "MVR");
            Set(m.Collector, HCP_RETURN_VALVE_MODEL, "MVR 25");
            // P1 is queued last, once the model is complete, for GetSystemsByPicking to consume.
            Host.UIApp.ActiveUIDocument.Selection.Picks.Enqueue(m.P1);
            return m;
        }

        public FamilyInstance Outdoor, LiquidRefnet, GasRefnet, Unit3;

        /// <summary>
        /// VRF system: outdoor unit → P1 (liquid, supply system) → refnet → P2, P3 → indoor units 1
        /// and 2; the gas lines (return system) the same way through a second refnet, P4 → P5, P6.
        /// Without refnets, indoor unit 1 hangs straight on the outdoor unit (P1 liquid, P2 gas).
        /// With a second refnet pair, P3 and P6 end at a refnet that feeds indoor units 2 and 3.
        /// The user's pick (P1) is queued.
        /// </summary>
        public static PipingModel Vrf(bool withRefnets = true, bool secondRefnets = false)
        {
            var m = new PipingModel();
            m.Outdoor = m.Place(BuiltInCategory.OST_MechanicalEquipment, P(0, 0, 5), type: EquipmentTypes.ET_VRF_OUTDOOR_UNIT);
            // The calculation data is stored as a JSON string naming the unit's model.
            Set(m.Outdoor, HCP_EQUIPMENT_CALCULATION_DATA, "{ \"model\": \"ODU-10\" }");
            // VRF systems get 0 °C for both fluid temperatures.
            m.Systems(m.Outdoor, 0, 0);
            PipingSystem s = m.Supply, r = m.Return;
            var liquid = m.Port(m.Outdoor, s, P(0, 0, 5), XYZ.BasisX);
            var gas = m.Port(m.Outdoor, r, P(0, 1, 5), XYZ.BasisX);
            m.Unit1 = m.Place(BuiltInCategory.OST_MechanicalEquipment, P(20, 0, 2), type: EquipmentTypes.ET_VRF_INDOOR_UNIT);
            m.Unit2 = m.Place(BuiltInCategory.OST_MechanicalEquipment, P(10, 10, 3), type: EquipmentTypes.ET_VRF_INDOOR_UNIT);
            // Unit 3 exists only with the second refnet pair, and OfType skips the null that is
            // left otherwise.
            m.Unit3 = secondRefnets ? m.Place(BuiltInCategory.OST_MechanicalEquipment, P(20, 5, 3), type: EquipmentTypes.ET_VRF_INDOOR_UNIT) : null;
            foreach (var unit in new[] { m.Unit1, m.Unit2, m.Unit3 }.OfType<FamilyInstance>())
            {
                Set(unit, HCP_EQUIPMENT_CALCULATION_DATA, "{ \"model\": \"IDU-28\" }");
                Set(unit, HCP_EQUIPMENT_COOLING_POWER, 2.8, UnitTypeId.Kilowatts);
                Set(unit, HCP_EQUIPMENT_HEATING_POWER, 3.2, UnitTypeId.Kilowatts);
            }
            // P1 ends open, either at the liquid refnet's point or at unit 1's point, until the
            // next port is joined to its end.
            m.P1 = m.Pipe(s, liquid, withRefnets ? P(10, 0, 5) : P(20, 0, 2));
            // The pick is queued before the layouts diverge, so both layouts carry it.
            Host.UIApp.ActiveUIDocument.Selection.Picks.Enqueue(m.P1);
            if (!withRefnets)
            {
                m.Port(m.Unit1, s, P(20, 0, 2), -XYZ.BasisX).ConnectTo(End(m.P1));
                // Without refnets, P2 is the gas pipe, in the return system.
                m.P2 = m.Pipe(r, gas, m.Port(m.Unit1, r, P(20, 1, 2), -XYZ.BasisX));
                return m;
            }
            // The refnet is placed on its first type, "Refnet".
            m.LiquidRefnet = m.Place(BuiltInCategory.OST_PipeFitting, P(10, 0, 5), type: EquipmentTypes.ET_VRF_REFNET, typeNames: new[] { "Refnet", "KHRQ22M20T" });
            m.Port(m.LiquidRefnet, s, P(10, 0, 5), -XYZ.BasisX).ConnectTo(End(m.P1));
            m.P2 = m.Pipe(s, m.Port(m.LiquidRefnet, s, P(10, 0, 5), XYZ.BasisX), m.Port(m.Unit1, s, P(20, 0, 2), -XYZ.BasisX));
            // Unit 2's side of a refnet: the unit itself, or a refnet on to units 2 and 3.
            Connector Unit2Side(PipingSystem system, double y)
            {
                if (!secondRefnets)
                    return m.Port(m.Unit2, system, P(10 + y, 10, 3), -XYZ.BasisY);
                var refnet = m.Place(BuiltInCategory.OST_PipeFitting, P(10, 5 + y, 5), type: EquipmentTypes.ET_VRF_REFNET, typeNames: new[] { "Refnet", "KHRQ22M20T" });
                var inlet = m.Port(refnet, system, P(10, 5 + y, 5), -XYZ.BasisY);
                m.Pipe(system, m.Port(refnet, system, P(10, 5 + y, 5), XYZ.BasisX), m.Port(m.Unit3, system, P(20, 5 + y, 3), -XYZ.BasisX));
                m.Pipe(system, m.Port(refnet, system, P(10, 5 + y, 5), XYZ.BasisY), m.Port(m.Unit2, system, P(10 + y, 10, 3), -XYZ.BasisY));
                return inlet;
            }
            m.P3 = m.Pipe(s, m.Port(m.LiquidRefnet, s, P(10, 0, 5), XYZ.BasisY), Unit2Side(s, 0));
            m.GasRefnet = m.Place(BuiltInCategory.OST_PipeFitting, P(10, 1, 5), type: EquipmentTypes.ET_VRF_REFNET, typeNames: new[] { "Refnet", "KHRQ22M20T" });
            m.P4 = m.Pipe(r, gas, m.Port(m.GasRefnet, r, P(10, 1, 5), -XYZ.BasisX));
            m.P5 = m.Pipe(r, m.Port(m.GasRefnet, r, P(10, 1, 5), XYZ.BasisX), m.Port(m.Unit1, r, P(20, 1, 2), -XYZ.BasisX));
            m.P6 = m.Pipe(r, m.Port(m.GasRefnet, r, P(10, 1, 5), XYZ.BasisY), Unit2Side(r, 1));
            return m;
        }

        /// <summary>
        /// Start and End are the first and last connectors, and Join uses them throughout as the
        /// pipe's from-end and to-end.
        /// </summary>
        public static Connector Start(MEPCurve curve) => curve.ConnectorManager.Connectors.First();
        public static Connector End(MEPCurve curve) => curve.ConnectorManager.Connectors.Last();
    }
}
