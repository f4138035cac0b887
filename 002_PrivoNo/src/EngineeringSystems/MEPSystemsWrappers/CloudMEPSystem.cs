/*
 * Base for wrappers that locate the MEP systems containing a selected element. The constructor
 * stores the UI document and then calls FindSystemParts, so a derived class finds its systems
 * before its own constructor body runs.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;

namespace PrivoNo.EngineeringSystems.MEPSystemsWrappers
{
	public abstract class CloudMEPSystem
	{
		protected UIDocument _RevitUIDocument;

		protected abstract void FindSystemParts(Element element);

		protected HashSet<int> GetElementSetIds(ElementSet elementSet)
		{
			HashSet<int> ids = new HashSet<int>();
			foreach (Element element in elementSet)
			{
				ids.Add(element.Id.IntegerValue);
			}

			return ids;
		}

		public CloudMEPSystem(UIDocument revitUIDocument, Element element)
		{
			_RevitUIDocument = revitUIDocument;
			FindSystemParts(element);
		}
	}
}
