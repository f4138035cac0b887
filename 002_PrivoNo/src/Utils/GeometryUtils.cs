/*
 * Fetches an element's geometry with default or supplied options, reads a single placement point
 * from its location, and picks the level whose elevation is closest to a given height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using PrivoNo.Settings;

namespace PrivoNo.Utils
{
	internal class GeometryUtils
	{
		public static GeometryElement GetGeometryElement(Element element, Options geometryOptions = null, bool computeReferences = true, bool includeNotVisible = false, ViewDetailLevel viewDetailLevel = ViewDetailLevel.Medium)
		{
			try
			{
				// computeReferences, includeNotVisible and viewDetailLevel only take effect when
				// no options object is passed; any exception yields null.
				if (geometryOptions == null)
				{
					geometryOptions = element.Document.Application.Create.NewGeometryOptions();
					geometryOptions.ComputeReferences = computeReferences;
					geometryOptions.DetailLevel = viewDetailLevel;
					geometryOptions.IncludeNonVisibleObjects = includeNotVisible;
				}
				return element.get_Geometry(geometryOptions);
			}
			catch
			{
				return null;
			}
		}

		public static bool GetElementLocation(Element e, out XYZ p)
		{
			p = XYZ.Zero;
			bool result = false;
			Location location = e.Location;
			if (location != null)
			{
				if (!(location is LocationPoint locationPoint))
				{
					if (location is LocationCurve locationCurve)
					{
						// For a curve location, the start point of the curve is reported.
						p = locationCurve.Curve.GetEndPoint(0);
						result = true;
					}
				}
				else
				{
					p = locationPoint.Point;
					result = true;
				}
			}
			return result;
		}

		public static Level GetLinkedLevelAtHeight(Document document, double height)
		{
			Level result = null;
			List<Element> levels = new FilteredElementCollector(document).WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_Levels)).WhereElementIsNotElementType().ToList();
			double nearestDistance = double.PositiveInfinity;
			foreach (Element item in levels)
			{
				Level level = (Level)item;
				// Adding EPS lets a later level within EPS of the best distance replace it: with
				// levels at 0 and 10 and a height of 5, both are 5 away and the level at 10 is
				// returned. A document with no levels gives null.
				if (Math.Abs(level.Elevation - height) < nearestDistance + Constants.EPS)
				{
					nearestDistance = Math.Abs(level.Elevation - height);
					result = level;
				}
			}
			return result;
		}
	}
}
