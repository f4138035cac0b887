/*
 * Carries one element's state through handler selection and handling: the element, its tree node,
 * the previous element's id, the direction flag, the current Revit system and the hydronic system.
 * FixSeria and UseNegativeId are not set by the constructor and start false; handlers set them.
 */
using PrivoNo.DB;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public class ElementHandlerContext
    {
        public CloudElement CloudElement { get; set; }
        public TreeNode Node { get; set; }
        public int PreviousElementId { get; set; }
        public bool Inverse { get; set; }

        public Autodesk.Revit.DB.MEPSystem System { get; set; }

        public HydronicSystem HydronicSystem { get; set; }

        public bool FixSeria { get; set; }

        public bool UseNegativeId { get; set; }

        public ElementHandlerContext(CloudElement cloudElement, TreeNode node, int previousElementId, bool inverse, Autodesk.Revit.DB.MEPSystem system, HydronicSystem hydronicSystem)
        {
            CloudElement = cloudElement;
            Node = node;
            PreviousElementId = previousElementId;
            Inverse = inverse;
            System = system;
            HydronicSystem = hydronicSystem;
        }
    }
}
