/*
 * Abstract base for element handlers: subclasses supply CanHandle and Handle and share static
 * helpers that classify Revit connectors and elements. Connector checks compare MEPSystem ids by
 * integer value, either against the current system or against the hydronic system's supply and
 * return trees. Size and base-equipment lookups are forwarded unchanged to the engineering and
 * hydronic system objects.
 */
using System.Linq;
using PrivoNo.DB;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public abstract class ElementHandlerBase : IElementHandler
    {
        public abstract bool CanHandle(ElementHandlerContext context);
        
        public abstract ElementHandlerResult Handle(ElementHandlerContext context);
        
        protected static bool CheckElementSizeIsFixed(CloudElement cloudElement, EngineeringSystem engineeringSystem)
        {
            return engineeringSystem.CheckElementSizeIsFixed(cloudElement);
        }

        protected static int GetBaseEquipmentId(Autodesk.Revit.DB.MEPSystem system, HydronicSystem hydronicSystem)
        {
            return hydronicSystem.GetBaseEquipmentId(system);
        }

        /// <summary>
        /// Only End and Curve connectors in the piping domain count, so other connector types, such
        /// as Logical, are excluded even on pipes.
        /// </summary>
        protected static bool IsPipingConnector(Autodesk.Revit.DB.Connector connector)
        {
            return connector.Domain == Autodesk.Revit.DB.Domain.DomainPiping 
                   && (connector.ConnectorType == Autodesk.Revit.DB.ConnectorType.End
                       || connector.ConnectorType == Autodesk.Revit.DB.ConnectorType.Curve);
        }

        protected static bool IsCurrentSystemConnector(Autodesk.Revit.DB.Connector connector, Autodesk.Revit.DB.MEPSystem system)
        {
            // A connector with no system never matches the current system.
            return connector.MEPSystem != null && connector.MEPSystem.Id.IntegerValue == system.Id.IntegerValue;
        }

        protected static bool IsHeatingSystemConnector(Autodesk.Revit.DB.Connector connector, HydronicSystem hydronicSystem)
        {
            // A connector with no system is classed by its neighbour alone.
            var result = connector.MEPSystem != null && (connector.MEPSystem.Id.IntegerValue == hydronicSystem.SupplySystemTree.MEPSystem.Id.IntegerValue || connector.MEPSystem.Id.IntegerValue == hydronicSystem.ReturnSystemTree.MEPSystem.Id.IntegerValue);

            // The neighbour is the first piping connector in AllRefs owned by another element,
            // which skips refs back to this same element; if the neighbour is on supply or return,
            // this connector counts as heating even when its own system is absent or different.
            var refConnector = connector.AllRefs.Cast<Autodesk.Revit.DB.Connector>().FirstOrDefault(c => IsPipingConnector(c) && c.Owner.Id.IntegerValue != connector.Owner.Id.IntegerValue);
            result = result ||
                     (refConnector != null && refConnector.MEPSystem != null && (refConnector.MEPSystem.Id.IntegerValue == hydronicSystem.SupplySystemTree.MEPSystem.Id.IntegerValue || refConnector.MEPSystem.Id.IntegerValue == hydronicSystem.ReturnSystemTree.MEPSystem.Id.IntegerValue));
            
            return result;
        }
        
        protected static bool IsPipeAccessory(CloudElement cloudElement)
        {
            // The stored category id is compared with the built-in pipe accessory category cast to
            // int.
            return cloudElement.IsFamilyInstance && cloudElement.CategoryId == (int)Autodesk.Revit.DB.BuiltInCategory.OST_PipeAccessory;
        }

        protected static bool IsTerminalElement(ElementHandlerContext context)
        {
            var elementId = context.CloudElement.Id;

            // A leaf node counts as terminal unless it is the starting node of the supply or
            // return tree, so a childless start element is excluded.
            return context.Node.ChildNodes.Count == 0 
                   && elementId != context.HydronicSystem.SupplySystemTree.StartingTreeNode.Id.IntegerValue 
                   && elementId != context.HydronicSystem.ReturnSystemTree.StartingTreeNode.Id.IntegerValue;
        }
    }
}
