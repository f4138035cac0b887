/*
 * Breaks pipes or ducts of one MEP system just downstream of their perpendicular taps, then joins
 * each break with a transition fitting. SplitDucts first walks the whole system tree. During the
 * walk, each pipe or duct with the split-by-taps flag on and more than three connectors gets start
 * and end connectors, its perpendicular taps and a unit direction, and is added to _Ducts. Only
 * after the walk are the collected ducts split, one transaction per duct. GetSplitPoint picks a
 * point for each tap, and SplitDuct does the break and adds the fitting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;

using PrivoNo.DB;
using PrivoNo.DB.EngineeringSystems;
using PrivoNo.Library.Exceptions;
using PrivoNo.Utils;
using PrivoNo.Parameters;
using PrivoNo.Settings;

namespace PrivoNo.EngineeringSystems.Calculation
{
	/// <summary>
	/// Предварительная обработка трубопроводной системы
	/// </summary>
	internal class DuctSplitter
	{
		private Document _Document;
		private MEPSystem _System;
		/// <summary>
		/// Filled during the traversal and read afterwards by the static SplitDucts; only elements
		/// whose taps are to be split end up here.
		/// </summary>
		private List<EngineeringSystemElement> _Ducts = new List<EngineeringSystemElement>();

		private DuctSplitter(Document document, MEPSystem mepSystem)
		{
			_Document = document;
			_System = mepSystem;
		}

		private void TraverseTreeAndSetMainConnectors()
		{
			// A failed traversal stops the whole run before anything in the model has been
			// changed.
			var tree = new TraversalTree(_System, new ElementFactory());
			if (!tree.Traverse())
			{
				throw new KnownErrorException("Не удалось обойти систему.", "");
			}

			// The starting node is passed as its own previous node, so at the root a connector
			// counts as the start when it is free or attached to the root element itself.
			TraverseTreeAndSetMainConnectors(tree.StartingTreeNode, tree.StartingTreeNode);
		}

		private void TraverseTreeAndSetMainConnectors(TreeNode node, TreeNode previousNode)
		{
			CloudElement ce = new CloudElement(_Document.GetElement(node.Id));

			//Если элемент является воздуховодом или трубой - определяем начальное и конечное подключение
			if (ce.TypeName == "Pipe" || ce.TypeName == "Duct")
			{
				EngineeringSystemElement ese = new EngineeringSystemElement(ce.Element, null);

				//Получили параметр из воздуховода, чтобы определить - требуется ли разбивать воздуховод по врезкам
				//Если его нету - кидаем исключение
				DictCloudParameter param = ce.GetParameter(CloudParameters.HCP_SPLIT_ELEMENT_BY_TAPS) ?? throw new ArgumentException($"Элемент ID = {ce.Id} не содержит параметр {Resources.Parameters.HCP_SPLIT_ELEMENT_BY_TAPS}.");

				//Получили все соединители воздуховода
				List<CloudConnector> connectors = ese.GetConnectors();

				//Также мы должны порвать воздуховод с врезками согласно его торцевым 
				//соединениям воздуховода с врезками
				if (param.Value.AsBool && connectors.Count > 3)
				{
					//Начальное подключение - свободное или ведущее к предыдущему элементу,
					//попутно собираем врезки воздуховода
					CloudConnector startConnector = null;
					foreach (CloudConnector connector in connectors)
					{
						Connector secondConnector = EngineeringSystemUtils.GetConnectedConnector(connector.Connector);
						// A later match overwrites an earlier one, so the start is the last
						// connector, in GetConnectors order, that is free or leads back to the
						// previous tree node.
						if (secondConnector == null || previousNode == null || secondConnector.Owner.Id == previousNode.Id)
						{
							startConnector = connector;
						}

						// Only family instances can be taps. A family without a part type
						// parameter aborts the run rather than being treated as a non-tap.
						if (secondConnector?.Owner is FamilyInstance)
						{
							Parameter partTypeParameter = ((FamilyInstance)secondConnector.Owner).Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE);
							if (partTypeParameter == null)
							{
								throw new KnownErrorException(string.Format(Resources.KnownErrors.NoTypeSpecifiedForFitting, secondConnector.Owner.Id.IntegerValue), "");
							}

							PartType partType = (PartType)partTypeParameter.AsInteger();
							// Only perpendicular taps and spuds are recorded; tees, elbows and
							// other fittings on the connector are ignored.
							if (partType == PartType.TapPerpendicular || partType == PartType.SpudPerpendicular)
							{
								EngineeringSystemElement.TapData tapData = new EngineeringSystemElement.TapData();
								tapData.TapConnector = secondConnector;
								tapData.Duct = ese;
								ese.Taps.Add(tapData);
							}
						}
					}

					if (startConnector == null)
					{
						throw new Exception("Connector is null");
					}

					ese.StartConnector = startConnector;

					//Конечное подключение - наиболее удалённое от начального
					double maxDistance = 0.0;
					CloudConnector endConnector = null;
					foreach (CloudConnector connector in connectors)
					{
						// The end is the connector farthest from the start. The comparison is
						// strict, so among equally distant connectors the first wins, and a
						// connector at zero distance is never chosen.
						if (connector.Connector.Id != startConnector.Connector.Id && maxDistance < startConnector.Connector.Origin.DistanceTo(connector.Connector.Origin))
						{
							maxDistance = startConnector.Connector.Origin.DistanceTo(connector.Connector.Origin);
							endConnector = connector;
						}
					}

					if (endConnector == null)
					{
						throw new Exception("Connector is null");
					}

					ese.EndConnector = endConnector;


					// Every tap shares the duct's start-to-end direction, and GetSplitPoint moves
					// downstream along it; for a duct from (0,0,0) to (10,0,0) the direction is
					// (1,0,0).
					XYZ direction = Line.CreateBound(ese.StartConnector.Connector.Origin, ese.EndConnector.Connector.Origin).Direction.Normalize();
					foreach (var tap in ese.Taps)
					{
						tap.Direction = direction;
					}

					_Ducts.Add(ese);
				}
			}

			// Recursion is depth-first and continues for every node, whether or not the node was a
			// splittable duct.
			foreach (var childNode in node.ChildNodes)
			{
				TraverseTreeAndSetMainConnectors(childNode, node);
			}
		}

		/// <summary>
		/// Вычисляет и устанавливает для каждого воздуховода его главные соединения (начальные и конечные),
		/// обрабатывает врезки на наличие расчётных параметров врезок и заранее разбивает воздуховоды для этих врезок
		/// </summary>
		/// <param name="mepSystem">Система</param>
		/// <param name="document">Документ Ревит</param>
		public static void SplitDucts(Document document, MEPSystem mepSystem)
		{
			var predProcessor = new DuctSplitter(document, mepSystem);
			predProcessor.TraverseTreeAndSetMainConnectors();

			// Each duct gets its own call and so its own transaction; a rolled-back duct does not
			// undo ducts already committed.
			foreach (var duct in predProcessor._Ducts)
			{
				predProcessor.SplitDucts(duct.Taps);
			}
		}

		private void SplitDucts(List<EngineeringSystemElement.TapData> tapsData)
		{
			using var t = new Transaction(_Document);
			t.Start("Split ducts.");

			// Ids of segments produced by breaks on this duct. SplitDuct searches them for the
			// piece that now holds a later split point, and the catch filter compares their count
			// to tell whether a break has already happened.
			var createdDucts = new List<ElementId>();
			foreach (var tapData in tapsData)
			{
				// A failure on one tap before its curve is broken skips that tap only; the
				// transaction still commits earlier splits. A failure after the break is passed on,
				// so the transaction is rolled back and the error reported.
				int createdCount = createdDucts.Count;
				try
				{
					var splitPoint = GetSplitPoint(tapData);
					// A null point leaves the tap as it is; GetSplitPoint decides when that
					// happens.
					if (splitPoint == null) continue;
					SplitDuct(tapData, splitPoint, createdDucts);
				}
				catch when (createdDucts.Count == createdCount)
				{
					//ignored
				}
			}

			t.Commit();
		}

		private void SplitDuct(EngineeringSystemElement.TapData tapData, XYZ splitPoint, List<ElementId> createdDucts)
		{
			ElementId ductId = tapData.Duct.ElementId;

			// After earlier breaks the original id may cover only part of the old duct. So the
			// piece whose curve passes within EPS of the split point, without ending there, is
			// used instead; if none qualifies, the original id is kept.
			foreach (var id in createdDucts)
			{
				Element createdDuct = _Document.GetElement(id) as MEPCurve;
				var createdDuctElement = new EngineeringSystemElement(createdDuct, null);
				Curve createdDuctCurve = ((LocationCurve)createdDuct.Location).Curve;
				IntersectionResult proj = createdDuctCurve.Project(splitPoint);
				if (proj != null && (proj.Distance <= Constants.EPS) 
					&& splitPoint.DistanceTo(createdDuctCurve.GetEndPoint(0)) >= Constants.EPS
					&& splitPoint.DistanceTo(createdDuctCurve.GetEndPoint(1)) >= Constants.EPS)
				{
					ductId = id;
					break;
				}
			}

			ElementId newDuctId = null;
			// Piping systems are broken with the plumbing API, every other system with the
			// mechanical one.
			if (_System is PipingSystem)
			{
				newDuctId = PlumbingUtils.BreakCurve(_Document, ductId, splitPoint);
			}
			else
			{
				newDuctId = MechanicalUtils.BreakCurve(_Document, ductId, splitPoint);				
			}

			if (newDuctId == null)
			{
				return;
			}
			
			// Recorded right after the break, so a later failure in this method is no longer
			// swallowed by the caller's catch filter.
			createdDucts.Add(newDuctId);

			var duct = new EngineeringSystemElement(_Document.GetElement(ductId), null);
			Connector circleForNewFittingDuctConnector = null;
			// The break leaves two unconnected connectors at the split point, one on each piece;
			// each is found by its position and by being free.
			foreach (var connector in duct.GetConnectors())
			{
				if (connector.Connector.Origin.IsAlmostEqualTo(splitPoint) && !connector.Connector.IsConnected)
				{
					circleForNewFittingDuctConnector = connector.Connector;
					break;
				}
			}

			if (circleForNewFittingDuctConnector == null)
			{
				throw new Exception($"Не определён соединитель воздуховода ID = {tapData.Duct.Id} для создания подключения.");
			}

			var newDuct = _Document.GetElement(newDuctId) as MEPCurve;
			Connector connectorOnNewDuct = null;
			foreach (Connector connector in newDuct!.ConnectorManager.Connectors)
			{
				if (connector.Origin.IsAlmostEqualTo(splitPoint) && !connector.IsConnected)
				{
					connectorOnNewDuct = connector;
					break;
				}
			}

			if (connectorOnNewDuct == null)
			{
				throw new Exception($"Не определён соединитель воздуховода ID = {newDuct.Id} для создания подключения.");
			}

			// Rejoins the two pieces with a transition fitting at the break.
			_Document.Create.NewTransitionFitting(circleForNewFittingDuctConnector, connectorOnNewDuct);
		}

		private XYZ GetSplitPoint(EngineeringSystemElement.TapData tapData)
		{
			XYZ splitPoint = null;
			// The offset downstream of the tap is 8 equivalent diameters for pipes and 2 for
			// ducts; with an equivalent diameter of 0.5, a duct split lands 1.0 from the tap
			// connector and a pipe split 4.0.
			double splitOffset = _System is PipingSystem
								? 8.0 * tapData.EquivalentDiameter
								: 2.0 * tapData.EquivalentDiameter;

			splitPoint = tapData.DuctTapConnector.Origin + tapData.Direction * splitOffset;



			var ductEndTapConnectorOrigins = new List<XYZ>();
			var equalConnectors = new List<Connector>();
			// Sorts the duct's non-end connectors. Those elsewhere become positions of other taps,
			// and those at this tap's origin yield the connectors attached there.
			foreach (var connector in tapData.Duct.GetConnectors())
			{
				if (connector.Connector.Id != tapData.Duct.StartConnector.Connector.Id &&
					connector.Connector.Id != tapData.Duct.EndConnector.Connector.Id)
				{
					if (!connector.Connector.Origin.IsAlmostEqualTo(tapData.DuctTapConnector.Origin))
					{
						ductEndTapConnectorOrigins.Add(connector.Connector.Origin);
					}
					else
					{
						equalConnectors.Add(EngineeringSystemUtils.GetConnectedConnector(connector.Connector));
					}
				}
			}

			/* --- Конфликт со смежным подключением */
			if (equalConnectors.Count > 1)
			{
				// When several connectors meet at this tap's position, the tap is skipped if any
				// attached connector has a larger equivalent diameter. Rectangular profiles use
				// 1.3·(w·h)^0.625/(w+h)^0.25, so a 1×1 profile gives about 1.09; round ones use
				// twice the radius.
				foreach (var connector in equalConnectors)
				{
					double equivalentDiameter = connector.Shape == ConnectorProfileType.Rectangular
								? 1.3 * (Math.Pow(connector.Width * connector.Height, 0.625) / Math.Pow(connector.Width + connector.Height, 0.25))
								: 2.0 * connector.Radius;

					if (equivalentDiameter > tapData.EquivalentDiameter)
					{
						return null;
					}
				}
			}

			// No split when the duct end is nearer to the tap than the split point, since the
			// point would fall past the duct.
			if (tapData.DuctTapConnector.Origin.DistanceTo(tapData.Duct.EndConnector.Connector.Origin) < tapData.DuctTapConnector.Origin.DistanceTo(splitPoint))
			{
				return null;
			}

			// No split when another tap lies within the offset distance of this one, on either
			// side.
			if (ductEndTapConnectorOrigins.Count > 0 && ductEndTapConnectorOrigins.Any(x => x.DistanceTo(tapData.DuctTapConnector.Origin) <= splitOffset))
			{
				return null;
			}

			return splitPoint;
		}
	}
}
