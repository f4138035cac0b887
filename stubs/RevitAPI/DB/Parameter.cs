// Plain stand-in of the Revit API (a host program, not rebuilt here): parameters and their
// definitions. Values are kept in internal units, as the host keeps them.
namespace Autodesk.Revit.DB
{
    public enum StorageType { None, Integer, Double, String, ElementId }

    public class Definition
    {
        public Definition(string name, StorageType storageType, ForgeTypeId dataType = null)
        {
            Name = name;
            StorageType = storageType;
            DataType = dataType ?? new ForgeTypeId();
        }

        public string Name { get; }
        public StorageType StorageType { get; }
        internal ForgeTypeId DataType { get; }
    }

    public class InternalDefinition : Definition
    {
        public InternalDefinition(string name, StorageType storageType, BuiltInParameter builtInParameter = BuiltInParameter.INVALID)
            : base(name, storageType)
        {
            BuiltInParameter = builtInParameter;
        }

        public BuiltInParameter BuiltInParameter { get; }
    }

    public class ExternalDefinition : Definition
    {
        public ExternalDefinition(string name, Guid guid, StorageType storageType, ForgeTypeId dataType, DefinitionGroup group, bool visible, string description)
            : base(name, storageType, dataType)
        {
            GUID = guid;
            OwnerGroup = group;
            Visible = visible;
            Description = description;
        }

        public Guid GUID { get; }
        public DefinitionGroup OwnerGroup { get; }
        public bool Visible { get; }
        public string Description { get; }
    }

    public class Parameter : APIObject
    {
        object _stored;

        /// <summary>Stand-in host helper: a value the host derives from the element (a curve's
        /// length or size) is read and written through these instead of being stored.</summary>
        internal Func<object> Reader;
        internal Action<object> Writer;

        object _value
        {
            get => Reader != null ? Reader() : _stored;
            set { if (Writer != null) Writer(value); else _stored = value; }
        }

        public Parameter(Element element, Definition definition, bool isReadOnly = false)
        {
            Element = element;
            Definition = definition;
            IsReadOnly = isReadOnly;
            _value = definition.StorageType switch
            {
                StorageType.Double => 0.0,
                StorageType.Integer => 0,
                StorageType.ElementId => ElementId.InvalidElementId,
                _ => null,
            };
        }

        public Element Element { get; }
        public Definition Definition { get; }
        public StorageType StorageType => Definition.StorageType;
        public bool HasValue { get; private set; }

        public double AsDouble() => _value is double d ? d : _value is int i ? i : 0;
        public int AsInteger() => _value is int i ? i : 0;
        public string AsString() => _value as string ?? (_value is ElementId || _value is null ? null : System.Convert.ToString(_value, System.Globalization.CultureInfo.InvariantCulture));
        public ElementId AsElementId() => _value as ElementId ?? ElementId.InvalidElementId;

        /// <summary>
        /// In this stub a value can be set with no transaction open, and undo is recorded only if
        /// one is; Revit throws when a document is changed outside a transaction.
        /// </summary>
        bool Store(object value, StorageType type)
        {
            if (IsReadOnly || StorageType != type)
                return false;
            var (was, had) = (_value, HasValue);
            Transaction.Remember(Element?.Document, () => { _value = was; HasValue = had; });
            _value = value;
            HasValue = true;
            return true;
        }

        public bool Set(double value) => Store(value, StorageType.Double);
        public bool Set(int value) => Store(value, StorageType.Integer);
        public bool Set(string value) => Store(value, StorageType.String);
        public bool Set(ElementId value) => Store(value, StorageType.ElementId);
    }

    public class ParameterSet : List<Parameter>
    {
        public ParameterSet(IEnumerable<Parameter> parameters) : base(parameters) { }
    }
}
