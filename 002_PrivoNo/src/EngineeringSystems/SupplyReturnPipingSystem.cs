/*
 * Treats a paired supply and return piping system as one calculation. Picking a single element
 * yields both systems, which are split and then traversed into two trees. The calculation id is
 * read only from the supply system but saved to both. GetSystemsByPicking must run before the id
 * and name methods, which read the trees.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using PrivoNo.EngineeringSystems.MEPSystemsWrappers;
using PrivoNo.DB;
using PrivoNo.Library.Exceptions;
using PrivoNo.DB.EngineeringSystems;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.EngineeringSystems.Calculation;

namespace PrivoNo.EngineeringSystems
{
    public abstract class SupplyReturnPipingSystem : CloudPipingSystem
    {
        public TraversalTree SupplySystemTree;
        public TraversalTree ReturnSystemTree;
        public SupplyReturnPipingSystem(UIApplication app, CalculationType calculationType) : base(app, calculationType)
        {
        }

        public override string GetCalcID()
        {
            string result = new CloudElement(SupplySystemTree.MEPSystem).GetParameter(CloudParameters.HCP_SYSTEM_CALCULATION_ID).Value.AsText;

            // A missing text value gives an empty string instead of null.
            return (result != null) ? result : "";
        }

        protected override void SaveCalculationID(string calcID)
        {
            new CloudElement(SupplySystemTree.MEPSystem)
                .GetParameter(CloudParameters.HCP_SYSTEM_CALCULATION_ID)
                .Set(calcID);

            new CloudElement(ReturnSystemTree.MEPSystem)
                .GetParameter(CloudParameters.HCP_SYSTEM_CALCULATION_ID)
                .Set(calcID);
        }

        public override void GetSystemsByPicking()
        {
            Element selectedElement = PickElement();

            CloudSupplyReturnPipingMEPSystem systemWrapper = new CloudSupplyReturnPipingMEPSystem(_RevitUIDocument, selectedElement);

            // Both systems are split before traversal, so each tree is built over the split ducts.
            DuctSplitter.SplitDucts(RevitDocument, systemWrapper.SupplySystem);
            DuctSplitter.SplitDucts(RevitDocument, systemWrapper.ReturnSystem);

            SupplySystemTree = new TraversalTree(systemWrapper.SupplySystem, new ElementFactory());
            // A failed traversal stops with a known error. When only the return traversal fails,
            // the supply tree is already assigned.
            if (!SupplySystemTree.Traverse())
            {
                throw new KnownErrorException(KnownErrors.CannotTraverseSupplySystem, "");
            }

            ReturnSystemTree = new TraversalTree(systemWrapper.ReturnSystem, new ElementFactory());
            if (!ReturnSystemTree.Traverse())
            {
                throw new KnownErrorException(KnownErrors.CannotTraverseReturnSystem, "");
            }
        }

        public override string GetSystemName()
        {
            // Joins both system names with a space, for example "S1 R1".
            return SupplySystemTree.MEPSystem.Name + " " + ReturnSystemTree.MEPSystem.Name;
        }
    }
}
