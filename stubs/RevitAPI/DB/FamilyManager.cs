// Plain stand-in of the Revit API (a host program, not rebuilt here): a family document's types
// and parameters, with values per type and formulas.
namespace Autodesk.Revit.DB
{
    public class FamilyParameter : APIObject
    {
        internal FamilyParameter(Definition definition, bool isInstance, ElementId id)
        {
            Definition = definition;
            IsInstance = isInstance;
            Id = id;
        }

        public Definition Definition { get; }
        public bool IsInstance { get; }
        public ElementId Id { get; }
        public StorageType StorageType => Definition.StorageType;
        public string Formula { get; internal set; }
    }

    public class FamilyType
    {
        internal readonly Dictionary<ElementId, object> Values = new();
        internal FamilyType(string name) { Name = name; }
        public string Name { get; internal set; }
    }

    public class FamilyTypeSet : List<FamilyType>
    {
    }

    public class FamilyParameterSet : List<FamilyParameter>
    {
        public int Size => Count;
    }

    public partial class FamilyManager
    {
        readonly Document _document;
        readonly FamilyParameterSet _parameters = new();
        readonly FamilyTypeSet _types = new();
        long _nextParameterId = 1;

        internal FamilyManager(Document document) { _document = document; }

        public FamilyType CurrentType { get; set; }
        public FamilyTypeSet Types => _types;
        public FamilyParameterSet Parameters => _parameters;

        public FamilyType NewType(string typeName)
        {
            if (_types.Any(t => t.Name == typeName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("A type with this name already exists.");
            var type = new FamilyType(typeName);
            if (CurrentType != null)
                foreach (var kv in CurrentType.Values)
                    type.Values[kv.Key] = kv.Value;
            _types.Add(type);
            return CurrentType = type;
        }

        public void RenameCurrentType(string typeName) => CurrentType.Name = typeName;

        /// <summary>
        /// The groupTypeId argument is ignored in this stub, unlike Revit, which places the new
        /// parameter in that group.
        /// </summary>
        public FamilyParameter AddParameter(ExternalDefinition definition, ForgeTypeId groupTypeId, bool isInstance) =>
            Add(definition, isInstance);

        public FamilyParameter AddParameter(string name, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance) =>
            Add(new Definition(name, SpecTypeId.StorageOf(specTypeId), specTypeId), isInstance);

        FamilyParameter Add(Definition definition, bool isInstance)
        {
            if (get_Parameter(definition.Name) != null)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A parameter with this name already exists.");
            var parameter = new FamilyParameter(definition, isInstance, new ElementId(-100000 - _nextParameterId++));
            _parameters.Add(parameter);
            return parameter;
        }

        public FamilyParameter get_Parameter(string name) => _parameters.FirstOrDefault(p => p.Definition.Name == name);
        public FamilyParameter get_Parameter(Definition definition) => definition == null ? null : _parameters.FirstOrDefault(p =>
            p.Definition == definition || (definition is ExternalDefinition e && p.Definition is ExternalDefinition o && o.GUID == e.GUID));

        FamilyType Current => CurrentType ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException("The family has no current type.");

        void Store(FamilyParameter parameter, object value, StorageType type)
        {
            if (parameter.StorageType != type)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The value does not match the parameter's storage type.");
            Current.Values[parameter.Id] = value;
        }

        public void Set(FamilyParameter parameter, double value) => Store(parameter, value, StorageType.Double);
        public void Set(FamilyParameter parameter, int value) => Store(parameter, value, StorageType.Integer);
        public void Set(FamilyParameter parameter, string value) => Store(parameter, value, StorageType.String);
        /// <summary>
        /// Any string is stored as the formula here, with no parsing or check against the
        /// parameters, unlike Revit, which throws on a formula it cannot evaluate.
        /// </summary>
        public void SetFormula(FamilyParameter parameter, string formula) => parameter.Formula = formula;
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Number { get; } = new ForgeTypeId("autodesk.spec:NUMBER");

        public static class String
        {
            public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.spec:TEXT");
        }

        public static class Int
        {
            public static ForgeTypeId Integer { get; } = new ForgeTypeId("autodesk.spec:INTEGER");
        }

        public static class Boolean
        {
            public static ForgeTypeId YesNo { get; } = new ForgeTypeId("autodesk.spec:YESNO");
        }

        internal static StorageType StorageOf(ForgeTypeId spec) => spec == String.Text ? StorageType.String
            : spec == Int.Integer || spec == Boolean.YesNo ? StorageType.Integer : StorageType.Double;
    }
}
