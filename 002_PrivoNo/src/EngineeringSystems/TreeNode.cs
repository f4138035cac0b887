/*
 * Holds one node of a traversal tree over Revit elements: the element id, flow direction, parent,
 * entry connector and child nodes. Only Id is fixed at construction; the links are set by the code
 * that builds the tree, and ChildNodes starts as an empty list.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace PrivoNo.EngineeringSystems
{
    public class TreeNode
    {
        private ElementId _Id;
        private FlowDirectionType _Direction;
        private TreeNode _Parent;
        private Connector _InputConnector;
        private List<TreeNode> _ChildNodes;
        private Document _RevitDocument;

        public ElementId Id => _Id;
        public FlowDirectionType Direction { get => _Direction; set => _Direction = value; }
        public TreeNode Parent { get => _Parent; set => _Parent = value; }
        public Connector InputConnector { get => _InputConnector; set => _InputConnector = value; }
        public List<TreeNode> ChildNodes { get => _ChildNodes; set => _ChildNodes = value; }

        public TreeNode(Document revitDocument, ElementId id)
        {
            _RevitDocument = revitDocument;
            _Id = id;
            _ChildNodes = new List<TreeNode>();
        }
    }
}
