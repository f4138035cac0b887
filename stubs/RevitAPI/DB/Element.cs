// Plain stand-in of the Revit API (a host program, not rebuilt here): elements, categories and
// element types. An element keeps its parameters in memory; shared parameters bound to its
// category in the document appear on it when first looked up.
namespace Autodesk.Revit.DB
{
    public class Category
    {
        public Category(BuiltInCategory builtInCategory, string name)
        {
            Id = new ElementId(builtInCategory);
            BuiltInCategory = builtInCategory;
            Name = name;
        }

        public ElementId Id { get; }
        public BuiltInCategory BuiltInCategory { get; }
        public string Name { get; }
    }

    public partial class Element
    {
        readonly List<Parameter> _parameters = new();
        ElementId _typeId = ElementId.InvalidElementId;

        public Element(Document document)
        {
            Document = document;
            Id = document?.Register(this) ?? ElementId.InvalidElementId;
            // This is a bare GUID string; Revit's UniqueId is a GUID followed by a hyphen and the
            // element id in hex, so code that splits off that suffix finds none here.
            UniqueId = Guid.NewGuid().ToString();
        }

        public Document Document { get; }
        public ElementId Id { get; }
        public string UniqueId { get; }
        public virtual string Name { get; set; } = string.Empty;
        public Category Category { get; set; }
        public Location Location { get; set; }
        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;

        public ElementId GetTypeId() => _typeId;
        /// <summary>
        /// Stores any id without a check and returns nothing; Revit returns an ElementId and throws
        /// when the id is not a valid type for the element.
        /// </summary>
        public virtual void ChangeTypeId(ElementId typeId) => _typeId = typeId;

        /// <summary>Stand-in host helper: gives the element a parameter (the host's own parameters).</summary>
        public Parameter AddParameter(Definition definition, bool isReadOnly = false)
        {
            var parameter = new Parameter(this, definition, isReadOnly);
            _parameters.Add(parameter);
            return parameter;
        }

        /// <summary>Stand-in host helper: gives the element a built-in parameter.</summary>
        public Parameter AddParameter(BuiltInParameter builtIn, StorageType storageType, bool isReadOnly = false) =>
            AddParameter(new InternalDefinition(builtIn.ToString(), storageType, builtIn), isReadOnly);

        IEnumerable<Parameter> AllParameters()
        {
            Document?.AddBoundParameters(this, _parameters);
            return _parameters;
        }

        public ParameterSet Parameters => new ParameterSet(AllParameters());

        public Parameter LookupParameter(string name) => AllParameters().FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetParameters(string name) => AllParameters().Where(p => p.Definition.Name == name).ToList();

        public Parameter get_Parameter(BuiltInParameter parameter) =>
            AllParameters().FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameter);

        public Parameter get_Parameter(Definition definition) =>
            AllParameters().FirstOrDefault(p => p.Definition == definition
                || (definition is ExternalDefinition e && p.Definition is ExternalDefinition o && o.GUID == e.GUID));
    }

    public class ElementType : Element
    {
        public ElementType(Document document) : base(document) { }
        public string FamilyName { get; set; } = string.Empty;
    }


    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point) { Point = point; }
        public XYZ Point { get; set; }
        public double Rotation { get; set; }

        public override bool Rotate(Line axis, double angle)
        {
            Point = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin).OfPoint(Point);
            Rotation += angle;
            return true;
        }
    }

    public class LocationCurve : Location
    {
        public LocationCurve(Curve curve) { Curve = curve; }
        public Curve Curve { get; set; }
    }
}
