/*
 * Finds the hydronic supply and return piping systems a selected element belongs to, and lists
 * calculation ids stored on piping systems. FindSystemParts takes the first supply or return
 * hydronic system whose base equipment, piping network or elements include the element. It then
 * passes every other piping system that shares an element with it to SetSystem, and construction
 * fails unless both slots end up filled. The static helpers read each system's calculation id,
 * skipping empty ids and systems where reading fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

using PrivoNo.DB;
using PrivoNo.Equipment;
using PrivoNo.EngineeringSystems;
using PrivoNo.Parameters;
using PrivoNo.Utils;
using PrivoNo.Resources;

namespace PrivoNo.EngineeringSystems.MEPSystemsWrappers
{
	public class CloudSupplyReturnPipingMEPSystem : CloudMEPSystem
	{
		protected PipingSystem _SupplySystem;
		protected PipingSystem _ReturnSystem;

		public PipingSystem SupplySystem => _SupplySystem;
		public PipingSystem ReturnSystem => _ReturnSystem;

		protected HashSet<int> GetSystemAllElements(PipingSystem system)
		{
			HashSet<int> systemAllElements = new HashSet<int>();

			if (system.BaseEquipment != null) systemAllElements.Add(system.BaseEquipment.Id.IntegerValue);

			systemAllElements.UnionWith(GetElementSetIds(system.PipingNetwork));
			systemAllElements.UnionWith(GetElementSetIds(system.Elements));

			return systemAllElements;
		}

		/// <summary>
		/// Systems of any other type leave both slots unchanged; a later matching system of the
		/// same type replaces an earlier one.
		/// </summary>
		protected void SetSystem(PipingSystem system)
		{
			if (system.SystemType == PipeSystemType.SupplyHydronic)
			{
				_SupplySystem = system;
			}
			else if (system.SystemType == PipeSystemType.ReturnHydronic)
			{
				_ReturnSystem = system;
			}
		}

		protected override void FindSystemParts(Element element)
		{
			PipingSystem baseSystem = null;
			HashSet<int> systemElementIds = new HashSet<int>();
			FilteredElementCollector pipingSystems = new FilteredElementCollector(_RevitUIDocument.Document).OfClass(typeof(PipingSystem));
			foreach (PipingSystem system in pipingSystems)
			{
				if (system.SystemType == PipeSystemType.SupplyHydronic ||
					system.SystemType == PipeSystemType.ReturnHydronic)
				{
					// systemElementIds keeps the element set of the matching system after the break; the
					// second pass intersects against it.
					systemElementIds = GetSystemAllElements(system);

					if (systemElementIds.Contains(element.Id.IntegerValue))
					{
						baseSystem = system;
						SetSystem(system);
						break;
					}
				}
			}

			if (baseSystem == null)
			{
				throw new Exception("Selected element does not belong to any piping system.");
			}

			// Any other piping system sharing at least one element id with the base system goes to
			// SetSystem, which keeps it only when it is supply or return hydronic.
			foreach (PipingSystem system in pipingSystems)
			{
				if (system.Id.IntegerValue != baseSystem.Id.IntegerValue)
				{
					HashSet<int> systemAllElements = GetSystemAllElements(system);
					systemAllElements.IntersectWith(systemElementIds);
					if (systemAllElements.Count != 0)
					{
						SetSystem(system);
					}
				}
			}

			// Both supply and return must be found, or construction fails.
			if (_SupplySystem == null || _ReturnSystem == null)
			{
				throw new Exception("Can not find system.");
			}
		}

		public CloudSupplyReturnPipingMEPSystem(UIDocument revitUIDocument, Element element) : base(revitUIDocument, element)
		{

		}

		public static HashSet<string> GetAllPipingSystemsCalculations(Document doc)
		{
			HashSet<string> identificators = new HashSet<string>();
			
			foreach (PipingSystem system in new FilteredElementCollector(doc).OfClass(typeof(PipingSystem)))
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

		public static HashSet<string> GetAllVRFSystemsCalculations(Document doc)
		{
			HashSet<string> identificators = new HashSet<string>();

			foreach(PipingSystem system in new FilteredElementCollector(doc).OfClass(typeof(PipingSystem)))
			{
				// Only systems whose base equipment is a VRF outdoor unit contribute ids.
				Element baseEquipment = system.BaseEquipment;
				if (baseEquipment != null && (new CloudElement(baseEquipment)).Is(EquipmentTypes.ET_VRF_OUTDOOR_UNIT))
				{
					CloudElement ce = new CloudElement(system);
					try
					{

						string id = ce.GetParameter(CloudParameters.HCP_SYSTEM_CALCULATION_ID).Value.AsText;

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
			}

			return identificators;
		}
	}
}
