// Plain stand-in of the Revit API (a host program, not rebuilt here): connectors know their
// owner, origin, coordinate system, shape, size, direction, domain and system, and connect both
// ways.
namespace Autodesk.Revit.DB
{
    public enum ConnectorType { Invalid = 0, End = 1, Curve = 2, Physical = 19, Logical = 64, Reference = 128, AnyEnd = 129, NodeReference = 256, MasterSurface = 512, Family = 1024, FabricationHanger = 2048 }
    public enum ConnectorProfileType { Invalid = -1, Round = 0, Rectangular = 1, Oval = 2 }
    public enum FlowDirectionType { Bidirectional = 0, In = 1, Out = 2 }
    public enum Domain { DomainUndefined = 0, DomainHvac = 1, DomainElectrical = 2, DomainPiping = 3, DomainCableTrayConduit = 4 }

    public interface IConnectorInfo
    {
    }

    public class MEPFamilyConnectorInfo : IConnectorInfo
    {
        readonly Dictionary<ElementId, ElementId> _associated = new();
        /// <summary>
        /// Nothing ever fills this map, so every id gives InvalidElementId here; Revit returns the
        /// family parameter that is associated with the connector parameter.
        /// </summary>
        public ElementId GetAssociateFamilyParameterId(ElementId id) =>
            _associated.TryGetValue(id, out var v) ? v : ElementId.InvalidElementId;
    }

    public class Connector
    {
        readonly ConnectorSet _refs = new();
        static int _nextId;

        public Connector(Element owner, Domain domain, ConnectorProfileType shape, XYZ origin, XYZ direction)
        {
            Owner = owner;
            Domain = domain;
            Shape = shape;
            var z = direction.Normalize();
            var helper = Math.Abs(z.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            var x = helper.CrossProduct(z).Normalize();
            CoordinateSystem = new Transform { Origin = origin, BasisZ = z, BasisX = x, BasisY = z.CrossProduct(x) };
            // Ids come from one static counter shared by all connectors, so they differ across
            // elements and never restart; in Revit an Id is only unique within its owner, so
            // Lookup with small indexes can find nothing here.
            Id = _nextId++;
        }

        public int Id { get; }
        public Element Owner { get; }
        public ConnectorManager ConnectorManager { get; internal set; }
        public Domain Domain { get; }
        public ConnectorProfileType Shape { get; set; }
        public ConnectorType ConnectorType { get; set; } = ConnectorType.End;
        public FlowDirectionType Direction { get; set; } = FlowDirectionType.Bidirectional;
        public Transform CoordinateSystem { get; }
        public XYZ Origin
        {
            get => CoordinateSystem.Origin;
            set => CoordinateSystem.Origin = value;
        }
        /// <summary>
        /// These are plain stored values, 0 until set and readable for any shape; Revit throws when
        /// Radius is read on a connector that is not round, or Width and Height on a round one.
        /// </summary>
        public double Radius { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public MEPSystem MEPSystem { get; set; }
        public Plumbing.PipeSystemType PipeSystemType { get; set; }
        public Mechanical.DuctSystemType DuctSystemType { get; set; }
        public IConnectorInfo Info { get; set; } = new MEPFamilyConnectorInfo();
        public IConnectorInfo GetMEPConnectorInfo() => Info;

        public ConnectorSet AllRefs => _refs;
        public bool IsConnected => _refs.Any(c => c.Owner != Owner);
        public bool IsConnectedTo(Connector other) => _refs.Contains(other);

        public void ConnectTo(Connector other)
        {
            if (!_refs.Contains(other)) _refs.Insert(other);
            if (!other._refs.Contains(this)) other._refs.Insert(this);
        }

        public void DisconnectFrom(Connector other)
        {
            _refs.Erase(other);
            other._refs.Erase(this);
        }
    }

    public class ConnectorSet : IEnumerable<Connector>
    {
        readonly List<Connector> _items = new();
        public int Size => _items.Count;
        public void Insert(Connector connector) => _items.Add(connector);
        public void Erase(Connector connector) => _items.Remove(connector);
        public bool Contains(Connector connector) => _items.Contains(connector);
        public ConnectorSetIterator ForwardIterator() => new ConnectorSetIterator(_items);
        public IEnumerator<Connector> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConnectorSetIterator
    {
        readonly List<Connector> _items;
        int _index = -1;
        internal ConnectorSetIterator(List<Connector> items) { _items = items; }
        public bool MoveNext() => ++_index < _items.Count;
        public object Current => _items[_index];
    }

    public class ConnectorManager
    {
        public ConnectorManager(Element owner) { Owner = owner; }
        public Element Owner { get; }
        public ConnectorSet Connectors { get; } = new ConnectorSet();
        public Connector Lookup(int index) => Connectors.FirstOrDefault(c => c.Id == index);

        /// <summary>Stand-in host helper: adds a connector to the owner.</summary>
        public Connector Add(Connector connector)
        {
            connector.ConnectorManager = this;
            Connectors.Insert(connector);
            return connector;
        }
    }

    public class MEPModel
    {
        public MEPModel(Element owner) { ConnectorManager = new ConnectorManager(owner); }
        public ConnectorManager ConnectorManager { get; }
    }
}
