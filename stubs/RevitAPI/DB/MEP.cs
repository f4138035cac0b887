// Plain stand-in of the Revit API (a host program, not rebuilt here): MEP systems and curves.
// A system knows its elements and base equipment: Elements gives its terminals and equipment, the
// network (DuctNetwork, PipingNetwork) its curves, fittings and accessories; a curve has two end
// connectors.
namespace Autodesk.Revit.DB
{
    public enum PartType
    {
        Undefined = 0, Normal = 1, DuctMounted = 2, JunctionBoxTee = 3, JunctionBoxCross = 4, JunctionBoxElbow = 5,
        Elbow = 6, Tee = 7, Transition = 8, Cross = 9, Cap = 10, TapPerpendicular = 11, TapAdjustable = 12,
        Offset = 13, Union = 14, SpudPerpendicular = 15, SpudAdjustable = 16, Damper = 17, InlineSensor = 18,
        Wye = 19, LateralTee = 20, LateralCross = 21, Pants = 22, MultiPort = 23, ValveBreaksInto = 24,
        ValveNormal = 25, EndCap = 26, ChannelCableTrayFitting = 27, Flange = 28, PipeFlange = 29,
    }

    public abstract class MEPSystem : Element
    {
        readonly List<Element> _elements = new();

        protected MEPSystem(Document document) : base(document)
        {
            ConnectorManager = new ConnectorManager(this);
        }

        public FamilyInstance BaseEquipment { get; set; }
        public ConnectorManager ConnectorManager { get; }

        public ElementSet Elements => Set(e => !InNetwork(e));

        /// <summary>The curves, fittings and accessories of the system.</summary>
        protected ElementSet Network => Set(InNetwork);

        internal bool Holds(Element element) => _elements.Contains(element);

        ElementSet Set(Func<Element, bool> which)
        {
            var set = new ElementSet();
            set.AddRange(_elements.Where(which));
            return set;
        }

        static bool InNetwork(Element element) => element is MEPCurve || element.Category?.BuiltInCategory is BuiltInCategory.OST_DuctFitting
            or BuiltInCategory.OST_PipeFitting or BuiltInCategory.OST_DuctAccessory or BuiltInCategory.OST_PipeAccessory;

        /// <summary>Stand-in host helper: makes an element part of the system; its connectors of
        /// the system's domain join it.</summary>
        public void AddElement(Element element, params Connector[] connectors)
        {
            if (!_elements.Contains(element))
                _elements.Add(element);
            foreach (var c in connectors)
                c.MEPSystem = this;
        }

        public void Remove(ConnectorSet connectors)
        {
            foreach (var c in connectors)
            {
                c.MEPSystem = null;
                _elements.Remove(c.Owner);
            }
        }
    }

    public abstract class MEPSystemType : ElementType
    {
        protected MEPSystemType(Document document) : base(document) { }
        public MEPSystemClassification SystemClassification { get; set; }
        public ElementId FluidType { get; set; } = ElementId.InvalidElementId;
        public double FluidTemperature { get; set; }
    }

    public enum MEPSystemClassification
    {
        UndefinedSystemClassification = 0, SupplyAir = 1, ReturnAir = 2, ExhaustAir = 3, SupplyHydronic = 7,
        ReturnHydronic = 8, OtherPipe = 26, FireProtectWet = 19, DomesticHotWater = 17, DomesticColdWater = 18, Sanitary = 16,
    }

    public abstract class MEPCurveType : ElementType
    {
        protected MEPCurveType(Document document) : base(document) { }
        public double Roughness { get; set; }
        public RoutingPreferenceManager RoutingPreferenceManager { get; } = new RoutingPreferenceManager();
    }

    public abstract partial class MEPCurve : Element
    {
        protected MEPCurve(Document document, Domain domain, ConnectorProfileType shape, XYZ start, XYZ end) : base(document)
        {
            ConnectorManager = new ConnectorManager(this);
            var dir = (end - start).Normalize();
            ConnectorManager.Add(new Connector(this, domain, shape, start, -dir));
            ConnectorManager.Add(new Connector(this, domain, shape, end, dir));
            Location = new LocationCurve(Line.CreateBound(start, end));
            AddCurveParameters(domain, shape);
        }

        public ConnectorManager ConnectorManager { get; }
        public MEPSystem MEPSystem => ConnectorManager.Connectors.Select(c => c.MEPSystem).FirstOrDefault(s => s != null);
        public Level ReferenceLevel { get; set; }

        Connector End(int i) => ConnectorManager.Connectors.ElementAt(i);

        public virtual double Diameter
        {
            get => End(0).Radius * 2;
            set { foreach (var c in ConnectorManager.Connectors) c.Radius = value / 2; }
        }

        public virtual double Width
        {
            get => End(0).Width;
            set { foreach (var c in ConnectorManager.Connectors) c.Width = value; }
        }

        public virtual double Height
        {
            get => End(0).Height;
            set { foreach (var c in ConnectorManager.Connectors) c.Height = value; }
        }

        public virtual MEPCurveType MEPCurveType => Document.GetElement(GetTypeId()) as MEPCurveType;
    }

    public class RoutingPreferenceRule
    {
        public RoutingPreferenceRule(ElementId partId, string description)
        {
            MEPPartId = partId;
            Description = description;
        }
        public ElementId MEPPartId { get; }
        public string Description { get; }
        public PrimarySizeCriterion Criterion { get; set; } = PrimarySizeCriterion.All();
        /// <summary>
        /// The index is ignored, and the rule's single Criterion comes back for any index, whereas
        /// Revit returns the criterion at that position in the rule's list of criteria.
        /// </summary>
        public RoutingCriterionBase GetCriterion(int index) => Criterion;
    }

    public enum RoutingPreferenceRuleGroupType { Undefined = -1, Segments = 0, Elbows, Junctions, Crosses, Transitions, Unions, MechanicalJoints, TransitionsRectangularToRound, TransitionsRectangularToOval, TransitionsOvalToRound, Caps }

    public class RoutingPreferenceManager
    {
        readonly Dictionary<RoutingPreferenceRuleGroupType, List<RoutingPreferenceRule>> _rules = new();
        List<RoutingPreferenceRule> Group(RoutingPreferenceRuleGroupType g) => _rules.TryGetValue(g, out var l) ? l : _rules[g] = new();
        public int GetNumberOfRules(RoutingPreferenceRuleGroupType group) => Group(group).Count;
        public RoutingPreferenceRule GetRule(RoutingPreferenceRuleGroupType group, int index) => Group(group)[index];
        public void AddRule(RoutingPreferenceRuleGroupType group, RoutingPreferenceRule rule) => Group(group).Add(rule);
    }

    public abstract class RoutingCriterionBase { }

    public class PrimarySizeCriterion : RoutingCriterionBase
    {
        public PrimarySizeCriterion(double minimumSize, double maximumSize)
        {
            MinimumSize = minimumSize;
            MaximumSize = maximumSize;
        }
        public double MinimumSize { get; set; }
        public double MaximumSize { get; set; }
        public static PrimarySizeCriterion All() => new PrimarySizeCriterion(0, double.MaxValue);
    }

    public class MEPSize
    {
        public MEPSize(double nominalDiameter, double innerDiameter, double outerDiameter, bool usedInSizeLists, bool usedInSizing)
        {
            NominalDiameter = nominalDiameter;
            InnerDiameter = innerDiameter;
            OuterDiameter = outerDiameter;
            UsedInSizeLists = usedInSizeLists;
            UsedInSizing = usedInSizing;
        }
        public double NominalDiameter { get; }
        public double InnerDiameter { get; }
        public double OuterDiameter { get; }
        public bool UsedInSizeLists { get; }
        public bool UsedInSizing { get; }
    }

    public class Segment : Element
    {
        readonly List<MEPSize> _sizes = new();
        public Segment(Document document) : base(document) { }
        public double Roughness { get; set; }
        public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;
        public ICollection<MEPSize> GetSizes() => _sizes.ToList();
        public void AddSize(MEPSize size) => _sizes.Add(size);
    }
}
