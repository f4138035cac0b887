// Plain stand-in of the Revit API (a host program, not rebuilt here): families, their types and
// instances, levels and materials.
namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        readonly List<ElementId> _symbols = new();
        public Family(Document document, string name) : base(document) { Name = name; }
        public Category FamilyCategory { get; set; }
        /// <summary>Stand-in host helper: the family document this family was loaded from.</summary>
        public Document FamilyDocument { get; set; }
        public ISet<ElementId> GetFamilySymbolIds() => new HashSet<ElementId>(_symbols);
        internal void AddSymbol(FamilySymbol symbol) => _symbols.Add(symbol.Id);
    }

    public class FamilySymbol : ElementType
    {
        public FamilySymbol(Family family, string name) : base(family.Document)
        {
            Family = family;
            Name = name;
            FamilyName = family.Name;
            Category = family.FamilyCategory;
            family.AddSymbol(this);
        }

        public Family Family { get; }
        public bool IsActive { get; private set; }
        public void Activate() => IsActive = true;

        internal static void Copy(Parameter from, Parameter to)
        {
            switch (from.StorageType)
            {
                case StorageType.Double: to.Set(from.AsDouble()); break;
                case StorageType.Integer: to.Set(from.AsInteger()); break;
                case StorageType.String: to.Set(from.AsString()); break;
                case StorageType.ElementId: to.Set(from.AsElementId()); break;
            }
        }
    }

    public partial class FamilyInstance : Element
    {
        public FamilyInstance(Document document, FamilySymbol symbol, XYZ location) : base(document)
        {
            Symbol = symbol;
            Name = symbol?.Name ?? string.Empty;
            Category = symbol?.Category;
            ChangeTypeId(symbol?.Id ?? ElementId.InvalidElementId);
            Location = new LocationPoint(location ?? XYZ.Zero);
            MEPModel = new MEPModel(this);
            TakeFromFamily();
        }

        /// <summary>Stand-in host helper: the part type the family of a fitting gives.</summary>
        public PartType PartType
        {
            get => (PartType)(Symbol?.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE)?.AsInteger() ?? _partType);
            set => _partType = (int)value;
        }
        int _partType;

        FamilySymbol _symbol;
        public FamilySymbol Symbol
        {
            get => _symbol;
            set
            {
                _symbol = value;
                if (value != null) base.ChangeTypeId(value.Id);
            }
        }

        public override void ChangeTypeId(ElementId typeId)
        {
            base.ChangeTypeId(typeId);
            if (Document?.GetElement(typeId) is FamilySymbol symbol)
                _symbol = symbol;
        }

        public MEPModel MEPModel { get; }
        public Element Host { get; set; }
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;

        public Transform GetTransform()
        {
            var lp = Location as LocationPoint;
            // The transform is only a turn about Z by LocationPoint.Rotation plus the point;
            // Revit's transform also carries any mirroring or tilt of the instance.
            var t = Transform.CreateRotation(XYZ.BasisZ, lp?.Rotation ?? 0);
            t.Origin = lp?.Point ?? XYZ.Zero;
            return t;
        }

        /// <summary>
        /// This equals GetTransform here; Revit's total transform can also include the transform of
        /// the family's own geometry.
        /// </summary>
        public Transform GetTotalTransform() => GetTransform();
    }

    public class Level : Element
    {
        public Level(Document document, string name, double elevation) : base(document)
        {
            Name = name;
            Elevation = elevation;
            Category = document.Settings.Categories[BuiltInCategory.OST_Levels];
        }

        public double Elevation { get; set; }
    }

    public class Material : Element
    {
        public Material(Document document, string name) : base(document) { Name = name; }
        public ElementId ThermalAssetId { get; set; } = ElementId.InvalidElementId;
    }
}
