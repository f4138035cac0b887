// Plain stand-in of the Revit API (a host program, not rebuilt here): ducts and air systems.
namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctSystemType { UndefinedSystemType = 0, SupplyAir = 1, ReturnAir = 2, ExhaustAir = 3, OtherAir = 4, Fitting = 5, Global = 6 }

    public class MechanicalSystem : MEPSystem
    {
        public MechanicalSystem(Document document) : base(document) { }
        public DuctSystemType SystemType { get; set; }
        public ElementSet DuctNetwork => Network;

        public static MechanicalSystem Create(Document document, ElementId systemTypeId, string name)
        {
            var system = new MechanicalSystem(document) { Name = name ?? string.Empty };
            system.ChangeTypeId(systemTypeId);
            system.Category = document.Settings.Categories[BuiltInCategory.OST_DuctSystem];
            return system;
        }
    }

    public class MechanicalSystemType : MEPSystemType
    {
        public MechanicalSystemType(Document document) : base(document) { }
    }

    public class DuctType : MEPCurveType
    {
        public DuctType(Document document) : base(document) { }
        public ConnectorProfileType Shape { get; set; }
    }

    public class FlexDuctType : MEPCurveType
    {
        public FlexDuctType(Document document) : base(document) { }
    }

    public class Duct : MEPCurve
    {
        public Duct(Document document, ConnectorProfileType shape, XYZ start, XYZ end)
            : base(document, Domain.DomainHvac, shape, start, end)
        {
            Category = document.Settings.Categories[BuiltInCategory.OST_DuctCurves];
        }

        public DuctType DuctType => Document.GetElement(GetTypeId()) as DuctType;

        /// <summary>
        /// The systemTypeId argument is ignored here, so the new duct gets no system type, whereas
        /// Revit gives the created duct the system type it is passed.
        /// </summary>
        public static Duct Create(Document document, ElementId systemTypeId, ElementId ductTypeId, ElementId levelId, XYZ start, XYZ end)
        {
            var type = document.GetElement(ductTypeId) as DuctType;
            var duct = new Duct(document, type?.Shape ?? ConnectorProfileType.Round, start, end);
            duct.ChangeTypeId(ductTypeId);
            duct.ReferenceLevel = document.GetElement(levelId) as Level;
            return duct;
        }
    }

    public class FlexDuct : MEPCurve
    {
        public FlexDuct(Document document, ConnectorProfileType shape, XYZ start, XYZ end)
            : base(document, Domain.DomainHvac, shape, start, end)
        {
            Category = document.Settings.Categories[BuiltInCategory.OST_FlexDuctCurves];
        }

        public FlexDuctType FlexDuctType => Document.GetElement(GetTypeId()) as FlexDuctType;
    }

    public class DuctInsulation : InsulationLiningBase
    {
        DuctInsulation(Document document, ElementId hostId, double thickness) : base(document, hostId, thickness) { }
        public static DuctInsulation Create(Document document, ElementId ductOrContentElementId, ElementId ductInsulationTypeId, double thickness)
        {
            var insulation = new DuctInsulation(document, ductOrContentElementId, thickness);
            insulation.ChangeTypeId(ductInsulationTypeId);
            return insulation;
        }
    }

    public class DuctLining : InsulationLiningBase
    {
        DuctLining(Document document, ElementId hostId, double thickness) : base(document, hostId, thickness) { }
        public static DuctLining Create(Document document, ElementId ductOrContentElementId, ElementId ductLiningTypeId, double thickness)
        {
            var lining = new DuctLining(document, ductOrContentElementId, thickness);
            lining.ChangeTypeId(ductLiningTypeId);
            return lining;
        }
    }

    public enum DuctShape { Round = 0, Rectangular = 1, Oval = 2 }

    public class DuctSizeSettings : IEnumerable<KeyValuePair<DuctShape, DuctSizes>>
    {
        readonly Dictionary<DuctShape, DuctSizes> _sizes = new()
        {
            [DuctShape.Round] = new DuctSizes(),
            [DuctShape.Rectangular] = new DuctSizes(),
            [DuctShape.Oval] = new DuctSizes(),
        };

        static readonly Dictionary<Document, DuctSizeSettings> _settings = new();
        public static DuctSizeSettings GetDuctSizeSettings(Document document) =>
            _settings.TryGetValue(document, out var s) ? s : _settings[document] = new DuctSizeSettings();

        public void AddSize(DuctShape shape, MEPSize size) => _sizes[shape].Add(size);
        public IEnumerator<KeyValuePair<DuctShape, DuctSizes>> GetEnumerator() => _sizes.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DuctSizes : List<MEPSize>
    {
    }
}

namespace Autodesk.Revit.DB
{
    public abstract class InsulationLiningBase : Element
    {
        protected InsulationLiningBase(Document document, ElementId hostId, double thickness) : base(document)
        {
            HostElementId = hostId;
            Thickness = thickness;
        }

        public ElementId HostElementId { get; }
        public double Thickness { get; set; }

        public static ICollection<ElementId> GetInsulationIds(Document document, ElementId hostId) =>
            document.Elements.OfType<InsulationLiningBase>().Where(e => e.HostElementId == hostId && e is not Mechanical.DuctLining).Select(e => e.Id).ToList();

        public static ICollection<ElementId> GetLiningIds(Document document, ElementId hostId) =>
            document.Elements.OfType<Mechanical.DuctLining>().Where(e => e.HostElementId == hostId).Select(e => e.Id).ToList();
    }
}
