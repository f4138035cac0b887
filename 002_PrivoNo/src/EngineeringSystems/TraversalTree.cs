using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using System.Collections.Generic;
using System.Linq;
using PrivoNo.DB.EngineeringSystems;
using PrivoNo.Utils;

namespace PrivoNo.EngineeringSystems
{
    /// <summary>
    /// Tree of a MEP system's elements: the root is the system's base equipment, else an element of
    /// the system with an open end; the children of a node are the owners of the connectors joined
    /// to its connectors within the same system. Elements are read through ElementFactory. The
    /// system's elements are its base equipment, its network (ducts, pipes, fittings, accessories)
    /// and its Elements (terminals, equipment), gathered as the system wrappers gather them.
    /// </summary>
    public class TraversalTree
    {
        private MEPSystem _MEPSystem;
        private TreeNode _StartingTreeNode;
        private Document _RevitDocument;
        private HashSet<ElementId> _SystemElementIds;

        public MEPSystem MEPSystem => _MEPSystem;
        public TreeNode StartingTreeNode => _StartingTreeNode;

        public TraversalTree(MEPSystem mepSystem, ElementFactory elementFactory)
        {
            _MEPSystem = mepSystem;
            _RevitDocument = mepSystem.Document;
        }

        /// <summary>
        /// Builds the tree; false when the system has no element to start from.
        /// </summary>
        public bool Traverse()
        {
            _SystemElementIds = GetSystemElementIds();
            _StartingTreeNode = GetStartingElementNode();
            if (_StartingTreeNode == null)
            {
                return false;
            }
            HashSet<ElementId> visited = new HashSet<ElementId> { _StartingTreeNode.Id };
            Traverse(_StartingTreeNode, visited);
            return true;
        }

        private IEnumerable<Connector> GetConnectors(Element element)
        {
            return ElementFactory.Factory(element, null).GetConnectors().Select(c => c.Connector);
        }

        private HashSet<ElementId> GetSystemElementIds()
        {
            HashSet<ElementId> ids = new HashSet<ElementId>();
            if (_MEPSystem.BaseEquipment != null)
            {
                ids.Add(_MEPSystem.BaseEquipment.Id);
            }
            ElementSet network = (_MEPSystem as MechanicalSystem)?.DuctNetwork ?? (_MEPSystem as PipingSystem)?.PipingNetwork ?? new ElementSet();
            ids.UnionWith(network.Cast<Element>().Select(e => e.Id));
            ids.UnionWith(_MEPSystem.Elements.Cast<Element>().Select(e => e.Id));
            return ids;
        }

        private bool IsInSystem(Element element)
        {
            return _SystemElementIds.Contains(element.Id);
        }

        private TreeNode GetStartingElementNode()
        {
            if (_MEPSystem.BaseEquipment != null)
            {
                return new TreeNode(_RevitDocument, _MEPSystem.BaseEquipment.Id);
            }
            foreach (ElementId id in _SystemElementIds)
            {
                if (GetConnectors(_RevitDocument.GetElement(id)).Any(c => EngineeringSystemUtils.GetConnectedConnector(c) == null))
                {
                    return new TreeNode(_RevitDocument, id);
                }
            }
            return null;
        }

        private void Traverse(TreeNode node, HashSet<ElementId> visited)
        {
            foreach (Connector connector in GetConnectors(_RevitDocument.GetElement(node.Id)))
            {
                Connector connected = EngineeringSystemUtils.GetConnectedConnector(connector);
                if (connected == null || visited.Contains(connected.Owner.Id) || !IsInSystem(connected.Owner))
                {
                    continue;
                }
                visited.Add(connected.Owner.Id);
                TreeNode child = new TreeNode(_RevitDocument, connected.Owner.Id)
                {
                    Parent = node,
                    InputConnector = connected,
                    Direction = connected.Direction
                };
                node.ChildNodes.Add(child);
                Traverse(child, visited);
            }
        }
    }
}
