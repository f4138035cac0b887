// Plain stand-in of the Revit API (a host program, not rebuilt here): pipes and piping systems.
namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeSystemType
    {
        UndefinedSystemType = 0, SupplyHydronic = 7, ReturnHydronic = 8, DomesticHotWater = 17, DomesticColdWater = 18,
        Sanitary = 16, Vent = 20, FireProtectWet = 19, OtherPipe = 26, Fitting = 29, Global = 30,
    }

    public class PipingSystem : MEPSystem
    {
        public PipingSystem(Document document) : base(document) { }
        public PipeSystemType SystemType { get; set; }
        public ElementSet PipingNetwork => Network;

        public static PipingSystem Create(Document document, ElementId pipingSystemTypeId, string name)
        {
            var system = new PipingSystem(document) { Name = name ?? string.Empty };
            system.ChangeTypeId(pipingSystemTypeId);
            system.Category = document.Settings.Categories[BuiltInCategory.OST_PipingSystem];
            return system;
        }
    }

    public class PipingSystemType : MEPSystemType
    {
        public PipingSystemType(Document document) : base(document) { }
    }

    public class PipeType : MEPCurveType
    {
        public PipeType(Document document) : base(document)
        {
            AddParameter(BuiltInParameter.PIPE_MATERIAL_PARAM, StorageType.ElementId);
        }
    }

    public class FlexPipeType : MEPCurveType
    {
        public FlexPipeType(Document document) : base(document) { }
    }

    public class PipeSegment : Segment
    {
        public PipeSegment(Document document, ElementId materialId, ElementId scheduleTypeId) : base(document)
        {
            MaterialId = materialId;
            ScheduleTypeId = scheduleTypeId;
        }

        public ElementId ScheduleTypeId { get; }

        public static PipeSegment Create(Document document, ElementId materialId, ElementId scheduleId, ICollection<MEPSize> sizes)
        {
            var segment = new PipeSegment(document, materialId, scheduleId);
            foreach (var s in sizes) segment.AddSize(s);
            return segment;
        }
    }

    public class Pipe : MEPCurve
    {
        public Pipe(Document document, XYZ start, XYZ end)
            : base(document, Domain.DomainPiping, ConnectorProfileType.Round, start, end)
        {
            Category = document.Settings.Categories[BuiltInCategory.OST_PipeCurves];
            Size(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, () => Diameter, v => Diameter = v);
        }

        public PipeType PipeType
        {
            get => Document.GetElement(GetTypeId()) as PipeType;
            set => ChangeTypeId(value.Id);
        }

        /// <summary>The segment the type's routing preferences give for the pipe's size: the first
        /// segment rule whose size range holds the diameter and whose segment lists that size.</summary>
        public PipeSegment PipeSegment
        {
            get
            {
                var manager = PipeType?.RoutingPreferenceManager;
                for (var i = 0; i < (manager?.GetNumberOfRules(RoutingPreferenceRuleGroupType.Segments) ?? 0); i++)
                {
                    var rule = manager.GetRule(RoutingPreferenceRuleGroupType.Segments, i);
                    var range = (PrimarySizeCriterion)rule.GetCriterion(0);
                    if (Document.GetElement(rule.MEPPartId) is PipeSegment segment && Diameter >= range.MinimumSize - 1e-9
                        && Diameter <= range.MaximumSize + 1e-9 && segment.GetSizes().Any(s => Math.Abs(s.NominalDiameter - Diameter) < 1e-9))
                        return segment;
                }
                return null;
            }
        }

        /// <summary>
        /// The systemTypeId argument is ignored here, so the new pipe gets no system type, whereas
        /// Revit gives the created pipe the piping system type it is passed.
        /// </summary>
        public static Pipe Create(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
        {
            var pipe = new Pipe(document, startPoint, endPoint);
            pipe.ChangeTypeId(pipeTypeId);
            pipe.ReferenceLevel = document.GetElement(levelId) as Level;
            return pipe;
        }
    }

    public class FlexPipe : MEPCurve
    {
        public FlexPipe(Document document, XYZ start, XYZ end)
            : base(document, Domain.DomainPiping, ConnectorProfileType.Round, start, end)
        {
            Category = document.Settings.Categories[BuiltInCategory.OST_FlexPipeCurves];
        }

        public FlexPipeType FlexPipeType => Document.GetElement(GetTypeId()) as FlexPipeType;
    }

    public class FluidType : ElementType, IEnumerable<FluidTemperature>
    {
        readonly Dictionary<double, FluidTemperature> _temperatures = new();
        public FluidType(Document document, string name) : base(document) { Name = name; }
        public void AddTemperature(FluidTemperature temperature) => _temperatures[temperature.Temperature] = temperature;
        public IEnumerator<FluidTemperature> GetEnumerator() => _temperatures.Values.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class FluidTemperature
    {
        public FluidTemperature(double temperature, double viscosity, double density)
        {
            Temperature = temperature;
            Viscosity = viscosity;
            Density = density;
        }
        public double Temperature { get; }
        public double Viscosity { get; set; }
        public double Density { get; set; }
    }
}
