/*
 * Holds Revit element ids and thicknesses for an element's insulation and its lining.
 */
using Autodesk.Revit.DB;

namespace PrivoNo.DB.EngineeringSystems
{
	public struct Insulation
	{
		public ElementId InsulationId;
		public double    InsulationThickness;
		public ElementId InsulationTypeId;
		public ElementId LiningId;

		public double    LiningThickness;
		public ElementId LiningTypeId;
	}
}
