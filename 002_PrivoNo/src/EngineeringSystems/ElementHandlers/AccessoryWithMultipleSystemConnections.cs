/*
 * Handles a pipe accessory whose heating-system piping connectors do not all lie on the system
 * being walked. CanHandle counts piping connectors tied to the supply or return system, directly
 * or through a neighbour, and accepts only when fewer of them belong to the current system. Handle
 * sets UseNegativeId and FixSeria on the shared context, then acts by the number of current-system
 * connectors: one becomes a cap, two go to the simple accessory handler, and more go to the
 * collector or unknown-element handler.
 */
using System.Linq;
using PrivoNo.DB;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public class AccessoryWithMultipleSystemConnections : ElementHandlerBase
    {
        public override bool CanHandle(ElementHandlerContext context)
        {
            if (IsPipeAccessory(context.CloudElement) == false)
            {
                return false;
            }

            var heatingSystemConnectors = context.CloudElement.FamilyInstance.MEPModel.ConnectorManager.Connectors
                .Cast<Autodesk.Revit.DB.Connector>()
                .Where(c => IsPipingConnector(c) && IsHeatingSystemConnector(c, context.HydronicSystem)).ToArray();

            var currentSystemConnectors = heatingSystemConnectors
                .Where(c => IsCurrentSystemConnector(c, context.System)).ToArray();

            // Example: three heating connectors with two on the current system gives 2 < 3, so the
            // element is claimed; if all three were on it, it is not.
            return currentSystemConnectors.Length < heatingSystemConnectors.Length;
        }

        public override ElementHandlerResult Handle(ElementHandlerContext context)
        {
            var connectors = context.CloudElement.FamilyInstance.MEPModel.ConnectorManager.Connectors
                .Cast<Autodesk.Revit.DB.Connector>()
                .Where(c => IsPipingConnector(c) && IsCurrentSystemConnector(c, context.System)).ToArray();


            // Both flags are set before delegating, so any handler called below sees them on the
            // same context.
            context.UseNegativeId = true;
            context.FixSeria = true;
            ElementHandlerResult result = ElementHandlerResult.SuccessResult();

            switch (connectors.Length)
            {
                case 1:
                    context.HydronicSystem.AddCap(context.CloudElement.Element, true, true);
                    break;
                case 2:
                    result = new UnknownSimpleAccessoryHandler().Handle(context);
                    break;
                // Zero matching connectors also ends up here, alongside three or more.
                default:
                    if (HeatingCollectorHandler.IsCollector(context))
                    {
                        result = new HeatingCollectorHandler().Handle(context);
                    }
                    else
                    {
                        result = new UnknownElementHandler().Handle(context);
                    }

                    break;
            }

            return result;
        }
    }
}
