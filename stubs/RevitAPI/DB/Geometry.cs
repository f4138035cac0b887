// Plain stand-in of the Revit API (a host program, not rebuilt here): curves, planes, faces and
// solids, with plain geometry.
namespace Autodesk.Revit.DB
{
    public enum ViewDetailLevel { Undefined, Coarse, Medium, Fine }

    public class Options
    {
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
        public bool ComputeReferences { get; set; }
        public bool IncludeNonVisibleObjects { get; set; }
    }

    public abstract class GeometryObject { }

    public abstract class Curve : GeometryObject
    {
        public abstract XYZ GetEndPoint(int index);
        public abstract double Length { get; }
        public bool IsBound { get; protected set; } = true;
        public abstract XYZ Evaluate(double parameter, bool normalized);
        public abstract Curve CreateTransformed(Transform transform);
        public IntersectionResult Project(XYZ point)
        {
            var p = ProjectPoint(point);
            return new IntersectionResult(p, point.DistanceTo(p));
        }
        protected abstract XYZ ProjectPoint(XYZ point);
    }

    public class Line : Curve
    {
        readonly XYZ _start, _end;

        Line(XYZ start, XYZ end, bool bound)
        {
            _start = start;
            _end = end;
            IsBound = bound;
        }

        public static Line CreateBound(XYZ start, XYZ end)
        {
            if (start.IsAlmostEqualTo(end))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The points are too close.");
            return new Line(start, end, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line(origin, origin + direction, false);

        public XYZ Origin => _start;
        public XYZ Direction => (_end - _start).Normalize();
        public override double Length => _start.DistanceTo(_end);
        public override XYZ GetEndPoint(int index) => index == 0 ? _start : _end;
        public override XYZ Evaluate(double parameter, bool normalized) =>
            _start + Direction * (normalized ? parameter * Length : parameter);
        public override Curve CreateTransformed(Transform transform) => new Line(transform.OfPoint(_start), transform.OfPoint(_end), IsBound);

        protected override XYZ ProjectPoint(XYZ point)
        {
            var t = (point - _start).DotProduct(Direction);
            if (IsBound)
                t = Math.Clamp(t, 0, Length);
            return _start + Direction * t;
        }
    }

    public class Arc : Curve
    {
        readonly XYZ _start, _end, _middle;

        Arc(XYZ start, XYZ end, XYZ middle)
        {
            _start = start;
            _end = end;
            _middle = middle;
        }

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle)
        {
            XYZ At(double a) => plane.Origin + plane.XVec * (radius * Math.Cos(a)) + plane.YVec * (radius * Math.Sin(a));
            return new Arc(At(startAngle), At(endAngle), At((startAngle + endAngle) / 2)) { Center = plane.Origin, Normal = plane.Normal, Radius = radius };
        }

        public XYZ Center { get; private set; }
        public XYZ Normal { get; private set; }
        public double Radius { get; private set; }
        /// <summary>
        /// This stub sums two chords through the stored midpoint, so the result is shorter than the
        /// true arc length Revit gives.
        /// </summary>
        public override double Length => _start.DistanceTo(_middle) + _middle.DistanceTo(_end);
        public override XYZ GetEndPoint(int index) => index == 0 ? _start : _end;
        /// <summary>
        /// Only the start point (parameter up to 0.5) or the end point is returned, unlike Revit,
        /// which gives the point along the arc.
        /// </summary>
        public override XYZ Evaluate(double parameter, bool normalized) => parameter <= 0.5 ? _start : _end;
        /// <summary>
        /// The copy loses Center, Normal and Radius (null and zero), which Revit keeps transformed.
        /// </summary>
        public override Curve CreateTransformed(Transform transform) => new Arc(transform.OfPoint(_start), transform.OfPoint(_end), transform.OfPoint(_middle));
        protected override XYZ ProjectPoint(XYZ point) => point.DistanceTo(_start) < point.DistanceTo(_end) ? _start : _end;
    }

    public class CurveArray : List<Curve>
    {
        public void Append(Curve curve) => Add(curve);
    }

    public class CurveArrArray : List<CurveArray>
    {
        public void Append(CurveArray array) => Add(array);
    }

    public class Plane : GeometryObject
    {
        Plane(XYZ normal, XYZ origin)
        {
            Normal = normal.Normalize();
            Origin = origin;
            var helper = Math.Abs(Normal.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            XVec = helper.CrossProduct(Normal).Normalize();
            YVec = Normal.CrossProduct(XVec);
        }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) => new Plane(normal, origin);

        public static Plane CreateByThreePoints(XYZ a, XYZ b, XYZ c)
        {
            var normal = (b - a).CrossProduct(c - a);
            if (normal.IsZeroLength())
                throw new Autodesk.Revit.Exceptions.ArgumentException("The points are collinear.");
            return new Plane(normal, a);
        }

        public XYZ Normal { get; }
        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }
    }

    public class SketchPlane : Element
    {
        SketchPlane(Document document, Plane plane) : base(document) { Plane = plane; }
        public Plane Plane { get; }
        public static SketchPlane Create(Document document, Plane plane) => new SketchPlane(document, plane);
    }

    /// <summary>A planar face of a solid: its centre, normal and the radius it reaches.</summary>
    public class Face : GeometryObject
    {
        public Face(XYZ origin, XYZ normal, double area, double extent)
        {
            Origin = origin;
            FaceNormal = normal.Normalize();
            Area = area;
            Extent = extent;
        }

        public XYZ Origin { get; }
        public XYZ FaceNormal { get; }
        public double Area { get; }
        public double Extent { get; }
        public Reference Reference { get; internal set; }

        /// <summary>The nearest point of the face, or null when the point does not project onto it.</summary>
        public IntersectionResult Project(XYZ point)
        {
            var distance = (point - Origin).DotProduct(FaceNormal);
            var projected = point - FaceNormal * distance;
            return projected.DistanceTo(Origin) <= Extent + 1e-9 ? new IntersectionResult(projected, Math.Abs(distance)) : null;
        }

        internal Face Transformed(Transform t) =>
            new PlanarFace(t.OfPoint(Origin), t.OfVector(FaceNormal), Area, Extent) { Reference = Reference };
    }

    public class PlanarFace : Face
    {
        public PlanarFace(XYZ origin, XYZ normal, double area, double extent) : base(origin, normal, area, extent) { }
    }

    public class IntersectionResult
    {
        public IntersectionResult(XYZ point, double distance)
        {
            XYZPoint = point;
            Distance = distance;
        }
        public XYZ XYZPoint { get; }
        public double Distance { get; }
    }

    public class FaceArray : List<Face>
    {
        public int Size => Count;
    }

    /// <summary>A solid given by its planar faces and volume.</summary>
    public class Solid : GeometryObject
    {
        public Solid(IEnumerable<Face> faces, double volume)
        {
            Faces.AddRange(faces);
            Volume = volume;
        }

        public FaceArray Faces { get; } = new FaceArray();
        public double Volume { get; }
        internal Solid Transformed(Transform t) => new Solid(Faces.Select(f => f.Transformed(t)), Volume);
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        readonly List<GeometryObject> _objects;
        public GeometryElement(IEnumerable<GeometryObject> objects) { _objects = objects.ToList(); }
        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class GeometryInstance : GeometryObject
    {
        readonly GeometryElement _symbolGeometry;
        /// <summary>
        /// Nothing assigns the field, so this always returns null in this stub, while Revit returns
        /// the instance's geometry.
        /// </summary>
        public GeometryElement GetInstanceGeometry() => _symbolGeometry;
    }

    public partial class Element
    {
        /// <summary>Stand-in host helper: the element's geometry as the host would compute it.</summary>
        public List<GeometryObject> Geometry { get; } = new();
        /// <summary>
        /// The options are ignored here: every detail level gives the same list, which Revit would
        /// vary by DetailLevel and IncludeNonVisibleObjects.
        /// </summary>
        public GeometryElement get_Geometry(Options options) => new GeometryElement(Geometry);
    }
}
