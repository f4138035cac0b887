// Plain stand-in of the Revit API (a host program, not rebuilt here): the smaller element kinds
// and helpers the add-in names (phases, design options, links, base points, walls, views,
// materials' thermal assets, transaction groups).
namespace Autodesk.Revit.DB
{
    public class APIObject
    {
        public bool IsReadOnly { get; set; }
    }

    public class ParameterElement : Element
    {
        public ParameterElement(Document document, InternalDefinition definition) : base(document) { Definition = definition; Name = definition.Name; }
        InternalDefinition Definition { get; }
        public InternalDefinition GetDefinition() => Definition;
    }

    public partial class Element
    {
        public ElementId CreatedPhaseId { get; set; } = ElementId.InvalidElementId;
        public ElementId DemolishedPhaseId { get; set; } = ElementId.InvalidElementId;
        public bool HasPhases() => CreatedPhaseId != ElementId.InvalidElementId;
        public bool ViewSpecific { get; set; }
        public DesignOption DesignOption { get; set; }
    }

    public class DesignOption : Element
    {
        public DesignOption(Document document, bool isPrimary) : base(document)
        {
            IsPrimary = isPrimary;
            Category = document.Settings.Categories[BuiltInCategory.OST_DesignOptions];
        }
        public bool IsPrimary { get; }
    }

    public class ElementDesignOptionFilter : ElementFilter
    {
        readonly ElementId _option;
        public ElementDesignOptionFilter(ElementId designOptionId) { _option = designOptionId; }
        public override bool PassesFilter(Element element) => (element.DesignOption?.Id ?? ElementId.InvalidElementId) == _option;
    }

    public class ExternalFileReference
    {
        public ExternalFileReference(string path) { Path = path; }
        public string Path { get; }
    }

    public class RevitLinkType : ElementType
    {
        public RevitLinkType(Document document, string path) : base(document) { Path = path; }
        string Path { get; }
        public ExternalFileReference GetExternalFileReference() => new ExternalFileReference(Path);
    }

    public class BasePoint : Element
    {
        public BasePoint(Document document, bool isShared, XYZ position) : base(document)
        {
            IsShared = isShared;
            Position = position;
            Category = document.Settings.Categories[BuiltInCategory.OST_ProjectBasePoint];
        }
        public bool IsShared { get; }
        public XYZ Position { get; set; }
    }

    public class CurtainGrid { }

    public class Wall : Element
    {
        public Wall(Document document) : base(document) { }
        public CurtainGrid CurtainGrid { get; set; }
    }

    public class Panel : FamilyInstance
    {
        public Panel(Document document, FamilySymbol symbol, XYZ location) : base(document, symbol, location) { }
    }

    public class Mullion : FamilyInstance
    {
        public Mullion(Document document, FamilySymbol symbol, XYZ location) : base(document, symbol, location) { }
    }

    public enum TemporaryViewMode { TemporaryHideIsolate, TemporaryCategoryVisibility, RevealHiddenElements, RevealConstraints, WorksharingDisplay }

    public class View : Element
    {
        public View(Document document, string name) : base(document) { Name = name; }
        /// <summary>
        /// These three view methods have empty bodies, so the view does not change, whereas Revit
        /// changes the view's temporary or permanent visibility of elements.
        /// </summary>
        public void DisableTemporaryViewMode(TemporaryViewMode mode) { }
        public void IsolateElementTemporary(ElementId id) { }
        public void ConvertTemporaryHideIsolateToPermanent() { }
    }

    public class View3D : View
    {
        public View3D(Document document, string name) : base(document, name) { }
    }

    public enum IFCVersion { Default = 0, IFC2x3 = 20, IFC4 = 25 }

    public class IFCExportOptions
    {
        public IFCVersion FileVersion { get; set; }
        public ElementId FilterViewId { get; set; } = ElementId.InvalidElementId;
        /// <summary>
        /// The option is ignored and never stored, whereas Revit keeps each named option and
        /// applies it to the IFC export.
        /// </summary>
        public void AddOption(string name, string value) { }
    }

    public enum ThermalMaterialType { Undefined = 0, Gas = 1, Liquid = 2, Solid = 3 }

    public class ThermalAsset
    {
        public ThermalAsset(ThermalMaterialType type, double thermalConductivity)
        {
            ThermalMaterialType = type;
            ThermalConductivity = thermalConductivity;
        }
        public ThermalMaterialType ThermalMaterialType { get; set; }
        public double ThermalConductivity { get; set; }
    }

    public class PropertySetElement : Element
    {
        readonly ThermalAsset _asset;
        public PropertySetElement(Document document, ThermalAsset asset) : base(document) { _asset = asset; }
        public ThermalAsset GetThermalAsset() => _asset;
    }

    public class TransactionGroup : IDisposable
    {
        public TransactionGroup(Document document, string name)
        {
            Document = document;
            Name = name;
        }
        public Document Document { get; }
        public string Name { get; }
        public TransactionStatus Status { get; private set; } = TransactionStatus.Uninitialized;
        public TransactionStatus Start() => Status = TransactionStatus.Started;
        /// <summary>
        /// Only the status changes here, whereas Revit merges the transactions committed inside the
        /// group into a single undoable transaction.
        /// </summary>
        public TransactionStatus Assimilate() => Status = TransactionStatus.Committed;
        public TransactionStatus RollBack() => Status = TransactionStatus.RolledBack;
        public void Dispose() { if (Status == TransactionStatus.Started) RollBack(); }
    }

    public abstract partial class Location
    {
        /// <summary>
        /// This always returns false and moves nothing, whereas Revit rotates the element about the
        /// axis and returns true when it succeeds.
        /// </summary>
        public virtual bool Rotate(Line axis, double angle) => false;
    }

    public class DefinitionBindingMap : BindingMap { }
}

namespace Autodesk.Revit.Exceptions
{
    public class FileAccessException : ApplicationException
    {
        public FileAccessException(string message) : base(message) { }
    }
}
