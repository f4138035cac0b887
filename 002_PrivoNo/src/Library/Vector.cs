/*
 * An immutable 3D vector with readonly fields, built from numbers, another Vector or a Revit XYZ.
 * Arithmetic operators always return new instances. Distance, dot, cross, normalization and angle
 * methods build on these operators. Angles use a cosine rounded to two decimals. ToJsonObject
 * converts coordinates from Revit internal units, which are feet, to meters, while
 * ToJsonObjectInFeet writes them unconverted.
 */
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using PrivoNo.Library.Interfaces;
using PrivoNo.Settings;

namespace PrivoNo.Library
{
    class Vector : IJsonObject
    {
        public readonly double X;
        public readonly double Y;
        public readonly double Z;

        public Vector(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public Vector(XYZ xyz) : this(xyz.X, xyz.Y, xyz.Z)
        { }

        public Vector(Vector v) : this(v.X, v.Y, v.Z)
        { }

        /// <summary>
        /// Each basis vector is created once, on first access. Because the fields are readonly,
        /// callers cannot alter the shared instance.
        /// </summary>
        private static Vector _BasisX;
        public static Vector BasisX
        {
            get
            {
                if (_BasisX == null)
                {
                    _BasisX = new Vector(1, 0, 0);
                }
                return _BasisX;
            }
        }

        private static Vector _BasisY;
        public static Vector BasisY
        {
            get
            {
                if (_BasisY == null)
                {
                    _BasisY = new Vector(0, 1, 0);
                }
                return _BasisY;
            }
        }

        private static Vector _BasisZ;
        public static Vector BasisZ
        {
            get
            {
                if (_BasisZ == null)
                {
                    _BasisZ = new Vector(0, 0, 1);
                }
                return _BasisZ;
            }
        }

        /// <summary>
        /// The Euclidean distance must be strictly below Constants.REVIT_EPS.
        /// </summary>
        public bool IsAlmostEqualTo(Vector v)
        {
            return DistanceTo(v) < Constants.REVIT_EPS;
        }

        public double DistanceTo(Vector v)
        {
            return (this - v).Length;
        }

        public double Length
        {
            get { return Math.Sqrt(X * X + Y * Y + Z * Z); }
        }

        public double DotProduct(Vector v)
        {
            return X * v.X + Y * v.Y + Z * v.Z;
        }

        /// <summary>
        /// A zero-length vector gives 1/0, which is infinity, times zero components, so every
        /// component becomes NaN.
        /// </summary>
        public Vector Normalize()
        {
            return this / this.Length;
        }

        // Угол между векторами в радианах (возвращает значения от 0 до пи)
        public double AngleTo(Vector v)
        {
            // The cosine is rounded to two decimals before Acos. For (1,0,0) and (1,1,0), cos is
            // 0.7071, which rounds to 0.71 and gives about 0.781 rather than pi/4 (0.785). A
            // zero-length vector yields NaN. Calling AngleTo(v) binds to this overload, not to the
            // one with an optional argument.
            var cos = DotProduct(v) / (Length * v.Length);
            return Math.Acos(Math.Round(cos, 2));
        }

        // Проверка, что вектора коллинеарны
        public bool IsCollinearTo(Vector v)
        {
            // The angle is rounded to two decimals and compared with 0 and with pi rounded to
            // 3.14, so both same and opposite directions count.
            var angle = Math.Round(Math.Abs(AngleTo(v)), 2);
            return angle < Constants.EPS || (Math.Abs(angle - Math.Round(Math.PI, 2)) < Constants.EPS);
        }

        // Центральная точка между двумя точками
        public Vector CenterPoint(Vector v)
        {
            return (this + v) / 2;
        }

        public XYZ ToRevitXYZ()
        {
            return new XYZ(this.X, this.Y, this.Z);
        }

        public static Vector operator +(Vector v1, Vector v2)
        {
            return new Vector(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
        }

        public static Vector operator -(Vector v1, Vector v2)
        {
            return new Vector(v1.X - v2.X, v1.Y - v2.Y, v1.Z - v2.Z);
        }

        public static Vector operator -(Vector v)
        {
            return new Vector(-v.X, -v.Y, -v.Z);
        }

        public static Vector operator *(Vector v, double f)
        {
            return new Vector(v.X * f, v.Y * f, v.Z * f);
        }

        public static Vector operator *(double f, Vector v)
        {
            return v * f;
        }

        public static Vector operator /(Vector v, double f)
        {
            // Multiplies by the reciprocal. Dividing by zero gives infinite or NaN components.
            return v * (1 / f);
        }

        public static Tuple<Vector, Vector> FindFartherestPoints(List<Vector> points)
        {
            if (points.Count < 2)
                throw new Exception("Количество точек меньше двух.");
            if (points.Count == 2)
                return new Tuple<Vector, Vector>(points[0], points[1]);

            // Берем две самые удаленные друг от друга точки в массиве
            Vector p1 = null, p2 = null;
            // Starting below 0, the first pair is taken even if all points coincide.
            double maxDistance = -1;

            // Checks every pair, and the strict > keeps the first pair found among equal
            // distances. For (0,0,0), (1,0,0) and (3,0,0), the distances are 1, 3 and 2, so the
            // first and third points are returned.
            for (int i = 0; i < points.Count - 1; i++)
            {
                for (int j = i + 1; j < points.Count; j++)
                {
                    if (points[i].DistanceTo(points[j]) > maxDistance)
                    {
                        p1 = points[i];
                        p2 = points[j];
                        maxDistance = points[i].DistanceTo(points[j]);
                    }
                }
            }
            return new Tuple<Vector, Vector>(p1, p2);
        }

        public Vector CrossProduct(Vector v)
        {
            // Right-handed: BasisX × BasisY gives (0,0,1), which is BasisZ.
            return new Vector
            (
                Y * v.Z - Z * v.Y,
                Z * v.X - X * v.Z,
                X * v.Y - Y * v.X
            );
        }

        // Угол между векторами в радианах от -пи до пи для 2D
        public double AngleTo(Vector v, Vector refVector = null)
        {
            var cos = DotProduct(v) / (Length * v.Length);
            var cross = CrossProduct(v);
            var angle = Math.Acos(Math.Round(cos, 2));
            // Нужно учесть случай, когда вектр v направлен по часовой 
            // стрелке или против часовой стрелки. В этом случае нужно 
            // умножить угол на -1
            if (refVector != null)
            {
                // The sign depends on which side of refVector the cross product points; for 2D
                // pass BasisZ. Without refVector the result stays in 0..pi. Parallel and opposite
                // vectors have a zero cross product and keep 0 or pi.
                angle = (cross.DotProduct(refVector) > 0 ? -1 : 1) * angle;
            }
            // With refVector BasisZ, this=(1,0,0) and v=(0,1,0) give cross (0,0,1). Its dot
            // product with BasisZ is positive, so the result is -pi/2.
            return angle;
        }

        /// <summary>
        /// Генерация рамки вокруг конечной точки вектора
        /// </summary>
        /// <param name="distance">Размер рамки</param>
        public Envelope GetEnvelope(double distance)
        {
            // A square in the XY plane with side equal to distance, centred on the point, with Z
            // ignored. For (5,5,z) and distance 2 it spans 4 to 6 on both axes.
            return new Envelope
            {
                MinX = this.X - distance / 2,
                MinY = this.Y - distance / 2,
                MaxX = this.X + distance / 2,
                MaxY = this.Y + distance / 2,
            };
        }

        public JObject ToJsonObject()
        {
            // Each coordinate is converted from internal feet to meters before being written.
            return new JObject
            {
                { "x", UnitUtils.ConvertFromInternalUnits(X, UnitTypeId.Meters) },
                { "y", UnitUtils.ConvertFromInternalUnits(Y, UnitTypeId.Meters) },
                { "z", UnitUtils.ConvertFromInternalUnits(Z, UnitTypeId.Meters) }
            };
        }

        public JObject ToJsonObjectInFeet()
        {
            // Writes raw internal values, so these numbers are feet.
            return new JObject
            {
                { "x", X },
                { "y", Y },
                { "z", Z }
            };
        }
    }
}
