// Plain stand-in of the Revit API (a host program, not rebuilt here): what the host derives for
// MEP curves and keeps consistent when the network is edited. A curve shows its length and size
// as built-in parameters (setting a size resizes its connectors); a broken curve hands the taps
// past the break to the new part; a deleted element leaves its connections and systems.
namespace Autodesk.Revit.DB
{
    public abstract partial class MEPCurve
    {
        void AddCurveParameters(Domain domain, ConnectorProfileType shape)
        {
            AddParameter(BuiltInParameter.CURVE_ELEM_LENGTH, StorageType.Double, true).Reader = () => ((LocationCurve)Location).Curve.Length;
            if (domain != Domain.DomainHvac)
                return;
            if (shape == ConnectorProfileType.Round)
                Size(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM, () => Diameter, v => Diameter = v);
            else
            {
                Size(BuiltInParameter.RBS_CURVE_WIDTH_PARAM, () => Width, v => Width = v);
                Size(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, () => Height, v => Height = v);
            }
        }

        protected void Size(BuiltInParameter builtIn, Func<double> read, Action<double> write)
        {
            var parameter = AddParameter(builtIn, StorageType.Double);
            parameter.Reader = () => read();
            parameter.Writer = v => write((double)v);
        }

        /// <summary>Taps (curve connectors) lying past the point along the curve move to the
        /// part created by breaking it there.</summary>
        internal void MoveTapsPast(XYZ point, MEPCurve created)
        {
            var start = ConnectorManager.Connectors.First().Origin;
            foreach (var tap in ConnectorManager.Connectors.Where(c => c.ConnectorType == ConnectorType.Curve).ToList())
            {
                if (start.DistanceTo(tap.Origin) <= start.DistanceTo(point))
                    continue;
                var moved = created.ConnectorManager.Add(new Connector(created, tap.Domain, tap.Shape, tap.Origin, tap.CoordinateSystem.BasisZ)
                    { ConnectorType = ConnectorType.Curve, Radius = tap.Radius, Width = tap.Width, Height = tap.Height, MEPSystem = tap.MEPSystem });
                foreach (var other in tap.AllRefs.ToList())
                {
                    tap.DisconnectFrom(other);
                    moved.ConnectTo(other);
                }
                ConnectorManager.Connectors.Erase(tap);
            }
        }
    }

    public partial class Document
    {
        void Detach(Element element)
        {
            var manager = (element as MEPCurve)?.ConnectorManager ?? (element as FamilyInstance)?.MEPModel.ConnectorManager;
            if (manager == null)
                return;
            foreach (var connector in manager.Connectors)
                foreach (var other in connector.AllRefs.ToList())
                    connector.DisconnectFrom(other);
            foreach (var system in Elements.OfType<MEPSystem>().Where(s => s.Holds(element)))
                system.Remove(manager.Connectors);
        }
    }
}
