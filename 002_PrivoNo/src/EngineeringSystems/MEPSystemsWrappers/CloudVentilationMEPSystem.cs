/*
 * Finds the supply, return or exhaust air system a selected element belongs to, and lists
 * calculation ids stored on mechanical systems. FindSystemParts takes the first such system whose
 * base equipment, duct network or elements include the element's id, and construction fails when
 * none does. GetAllVentilationSystemsCalculations reads the calculation id of every mechanical
 * system of any type, skipping empty ids and systems where reading fails; duplicate ids collapse
 * in the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

using PrivoNo.DB;
using PrivoNo.Equipment;
using PrivoNo.EngineeringSystems;
using PrivoNo.Parameters;
using PrivoNo.Utils;

namespace PrivoNo.EngineeringSystems.MEPSystemsWrappers
{
	public class CloudVentilationMEPSystem : CloudMEPSystem
	{
		protected MechanicalSystem _System;
		public MechanicalSystem System => _System;

		protected HashSet<int> GetSystemAllElements(MechanicalSystem system)
		{
			HashSet<int> systemAllElements = new HashSet<int>();

			if (system.BaseEquipment != null) systemAllElements.Add(system.BaseEquipment.Id.IntegerValue);

			systemAllElements.UnionWith(GetElementSetIds(system.DuctNetwork));
			systemAllElements.UnionWith(GetElementSetIds(system.Elements));

			return systemAllElements;
		}

		protected override void FindSystemParts(Element element)
		{
			foreach(MechanicalSystem system in new FilteredElementCollector(_RevitUIDocument.Document).OfClass(typeof(MechanicalSystem)))
			{
				// Other duct system types are never matched, even when they contain the element.
				if (system.SystemType == DuctSystemType.SupplyAir || system.SystemType == DuctSystemType.ReturnAir || system.SystemType == DuctSystemType.ExhaustAir)
				{
					if (GetSystemAllElements(system).Contains(element.Id.IntegerValue))
					{
						_System = system;
						break;
					}
				}
			}

			if (_System == null)
			{
				throw new Exception("Selected element does not belond to any ventilation system.");
			}
		}

		public CloudVentilationMEPSystem(UIDocument revitUIDocument, Element element) : base(revitUIDocument, element)
		{

		}

		public static HashSet<string> GetAllVentilationSystemsCalculations(Document doc)
		{
			HashSet<string> identificators = new HashSet<string>();

			foreach (MechanicalSystem system in new FilteredElementCollector(doc).OfClass(typeof(MechanicalSystem)))
			{
				CloudElement systemCE = new CloudElement(system);

				try
				{
					string id = systemCE.GetParameter(CloudParameters.HCP_SYSTEM_CALCULATION_ID).Value.AsText;

					if (id == "")
					{
						continue;
					}

					identificators.Add(id);
				}
				catch
				{
					continue;
				}
			}

			return identificators;
		}
	}
}
