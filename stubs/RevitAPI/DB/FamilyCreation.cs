// Plain stand-in of the Revit API (a host program, not rebuilt here): family geometry
// (extrusions), connector elements, moving elements and fitting creation.
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    public abstract class GenericForm : Element
    {
        protected GenericForm(Document document) : base(document) { }
        public bool IsSolid { get; set; } = true;
    }

    /// <summary>An extruded profile: its solid has a face at each end of the extrusion and a side
    /// face along each straight edge of the profile.</summary>
    public class Extrusion : GenericForm
    {
        internal Extrusion(Document document, CurveArrArray profile, SketchPlane sketchPlane, double end) : base(document)
        {
            Profile = profile;
            SketchPlane = sketchPlane;
            ExtrusionEnd = end;
            var plane = sketchPlane.Plane;
            var points = profile.SelectMany(a => a).SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            // End faces get a circle's area, with the farthest profile point's distance from the
            // plane origin as the radius, instead of the profile's true area. For example, a 2×2
            // square centred on the origin gives a reach of √2 and an area of 2π rather than 4.
            var reach = points.Count == 0 ? 0 : points.Max(p => p.DistanceTo(plane.Origin));
            var area = Math.PI * reach * reach;
            var faces = new List<Face>
            {
                new PlanarFace(plane.Origin, -plane.Normal, area, reach),
                new PlanarFace(plane.Origin + plane.Normal * end, plane.Normal, area, reach),
            };
            // A side face along each straight edge of the profile, facing away from the
            // profile's centre.
            var centre = points.Count == 0 ? plane.Origin : points.Aggregate(XYZ.Zero, (s, p) => s + p) / points.Count;
            // Only Line edges make side faces, so arcs and other curves leave none; Revit's
            // extrusion solid has a face along every profile edge.
            foreach (var line in profile.SelectMany(a => a).OfType<Line>())
            {
                var middle = (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2;
                var normal = line.Direction.CrossProduct(plane.Normal);
                if (normal.DotProduct(middle - centre) < 0)
                    normal = -normal;
                faces.Add(new PlanarFace(middle + plane.Normal * (end / 2), normal, line.Length * end,
                    Math.Sqrt(line.Length * line.Length + end * end) / 2));
            }
            var solid = new Solid(faces, area * end);
            foreach (var face in solid.Faces)
                face.Reference = new Reference(this);
            Geometry.Add(solid);
        }

        public CurveArrArray Profile { get; }
        public SketchPlane SketchPlane { get; }
        public double ExtrusionEnd { get; set; }
    }

    /// <summary>A connector placed on a face of a family's geometry.</summary>
    public class ConnectorElement : Element
    {
        ConnectorElement(Document document, Domain domain, ConnectorProfileType shape, Reference reference) : base(document)
        {
            Domain = domain;
            Shape = shape;
            var host = document.GetElement(reference.ElementId);
            var face = host?.Geometry.OfType<Solid>().SelectMany(s => s.Faces).FirstOrDefault(f => f.Reference == reference)
                ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The reference is not a face.");
            // Takes the face's stored origin, which for an end face is the sketch-plane origin
            // (shifted by the extrusion end) rather than the profile's middle; Revit centres the
            // connector on the chosen face.
            Origin = face.Origin;
            Direction = face.FaceNormal;
            HostId = host.Id;
            AddParameter(BuiltInParameter.CONNECTOR_DIAMETER, StorageType.Double);
            AddParameter(BuiltInParameter.CONNECTOR_RADIUS, StorageType.Double);
            AddParameter(BuiltInParameter.CONNECTOR_WIDTH, StorageType.Double);
            AddParameter(BuiltInParameter.CONNECTOR_HEIGHT, StorageType.Double);
        }

        public Domain Domain { get; }
        public ConnectorProfileType Shape { get; }
        public XYZ Origin { get; }
        public XYZ Direction { get; }
        public ElementId HostId { get; }
        public PipeSystemType PipeSystemType { get; private set; }
        public DuctSystemType DuctSystemType { get; private set; }
        public ConnectorElement LinkedConnector { get; private set; }
        public double Radius => get_Parameter(BuiltInParameter.CONNECTOR_DIAMETER).AsDouble() / 2 is var r && r > 0 ? r : get_Parameter(BuiltInParameter.CONNECTOR_RADIUS).AsDouble();
        public double Width => get_Parameter(BuiltInParameter.CONNECTOR_WIDTH).AsDouble();
        public double Height => get_Parameter(BuiltInParameter.CONNECTOR_HEIGHT).AsDouble();

        public ElementId GetLinkedConnectorElement() => LinkedConnector?.Id ?? ElementId.InvalidElementId;
        public void SetLinkedConnectorElement(ConnectorElement other)
        {
            LinkedConnector = other;
            other.LinkedConnector = this;
        }

        public static ConnectorElement CreatePipeConnector(Document document, PipeSystemType systemType, Reference planarFace) =>
            new ConnectorElement(document, Domain.DomainPiping, ConnectorProfileType.Round, planarFace) { PipeSystemType = systemType };

        public static ConnectorElement CreateDuctConnector(Document document, DuctSystemType systemType, ConnectorProfileType profileType, Reference planarFace) =>
            new ConnectorElement(document, Domain.DomainHvac, profileType, planarFace) { DuctSystemType = systemType };
    }

    public static class ElementTransformUtils
    {
        static void Apply(Document document, ElementId id, Transform t)
        {
            var element = document.GetElement(id);
            for (var i = 0; i < element.Geometry.Count; i++)
                if (element.Geometry[i] is Solid s)
                    element.Geometry[i] = s.Transformed(t);
            switch (element.Location)
            {
                case LocationPoint lp:
                    lp.Point = t.OfPoint(lp.Point);
                    break;
                case LocationCurve lc:
                    lc.Curve = lc.Curve.CreateTransformed(t);
                    break;
            }
            var connectors = element switch
            {
                MEPCurve c => c.ConnectorManager.Connectors,
                FamilyInstance f => f.MEPModel.ConnectorManager.Connectors,
                _ => new ConnectorSet(),
            };
            foreach (var c in connectors)
            {
                c.CoordinateSystem.BasisX = t.OfVector(c.CoordinateSystem.BasisX);
                c.CoordinateSystem.BasisY = t.OfVector(c.CoordinateSystem.BasisY);
                c.CoordinateSystem.BasisZ = t.OfVector(c.CoordinateSystem.BasisZ);
                c.Origin = t.OfPoint(c.Origin);
            }
        }

        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation) =>
            Apply(document, elementToMove, Transform.CreateTranslation(translation));
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public class FamilyItemFactory
    {
        readonly Autodesk.Revit.DB.Document _document;
        internal FamilyItemFactory(Autodesk.Revit.DB.Document document) { _document = document; }

        /// <summary>
        /// Creates the extrusion in any document and accepts an empty profile, which gives
        /// zero-area faces here; Revit throws when the profile is an empty array.
        /// </summary>
        public Extrusion NewExtrusion(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, double end) =>
            new Extrusion(_document, profile, sketchPlane, end) { IsSolid = isSolid };
    }
}
