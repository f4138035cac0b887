/*
 * Collects the faces of an element's solids and picks those within a tolerance of a point, by
 * projecting the point onto each face and measuring the distance. Geometry comes from
 * GeometryUtils.GetGeometryElement with its default options, and solids are taken from the top
 * level and from one level inside geometry instances. Null input, missing geometry and faces that
 * fail to project give empty results rather than exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace PrivoNo.Utils
{
	public static class ThreeDFaceUtils
	{
		/// <summary>
		/// tolerance is a distance in Revit internal units (feet), so the default is about 0.3 mm.
		/// </summary>
		public static List<Face> GetFacesByPoint(Element element, XYZ point, double tolerance = 0.001)
		{
			List<Face> facesByPoint = new List<Face>();
			if (element == null || point == null)
			{
				return facesByPoint;
			}
			List<Face> allFaces = GetAllFaces(element);
			if (allFaces.Count == 0)
			{
				return facesByPoint;
			}
			foreach (Face item in allFaces)
			{
				if (!(item == null))
				{
					try
					{
						XYZ pointProjected = GetPointProjected(item, point);
						if (pointProjected != null && point.DistanceTo(pointProjected) <= tolerance)
						{
							facesByPoint.Add(item);
						}
					}
					catch
					{
					}
				}
			}
			return facesByPoint;
		}

		public static List<Face> GetAllFaces(Element element)
		{
			List<Face> allFaces = new List<Face>();
			if (element == null)
			{
				return allFaces;
			}
			GeometryElement geometry = GeometryUtils.GetGeometryElement(element);
			if (geometry == null)
			{
				return allFaces;
			}
			foreach (Solid solid in EnumerateSolids(geometry))
			{
				AddFacesFromSolid(solid, allFaces);
			}
			return allFaces;
		}

		private static IEnumerable<Solid> EnumerateSolids(GeometryElement geometry)
		{
			if (geometry == null)
			{
				yield break;
			}
			foreach (GeometryObject item in geometry)
			{
				if (!(item is Solid solid))
				{
					if (!(item is GeometryInstance geometryInstance))
					{
						continue;
					}
					// GetInstanceGeometry gives the instance's solids already placed in model
					// coordinates; solids nested in deeper instances are not reached.
					GeometryElement instanceGeometry = geometryInstance.GetInstanceGeometry();
					if (instanceGeometry == null)
					{
						continue;
					}
					foreach (GeometryObject instanceItem in instanceGeometry)
					{
						if (instanceItem is Solid instanceSolid)
						{
							yield return instanceSolid;
						}
					}
				}
				else
				{
					yield return solid;
				}
			}
		}

		public static XYZ GetPointProjected(Face face, XYZ point)
		{
			if (face == null || point == null)
			{
				return null;
			}
			try
			{
				// Project returns null when the point cannot be projected onto the face, and that
				// null is passed on to the caller.
				return face.Project(point)?.XYZPoint;
			}
			catch
			{
				return null;
			}
		}

		private static void AddFacesFromSolid(Solid solid, List<Face> target)
		{
			if (!(solid == null) && target != null && solid.Faces != null && solid.Faces.Size != 0)
			{
				target.AddRange(from Face f in solid.Faces
					where f != null
					select f);
			}
		}
	}
}
