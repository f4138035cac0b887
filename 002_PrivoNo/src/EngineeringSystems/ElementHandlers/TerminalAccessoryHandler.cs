/*
 * Treats a pipe accessory that has one or two piping connectors, exactly one of them connected, as
 * a dead end. Handle adds such an accessory to the hydronic system as a cap, along with its
 * fixed-size flag.
 */
using System.Linq;
using Autodesk.Revit.DB;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public class TerminalAccessoryHandler : ElementHandlerBase
    {
        public override bool CanHandle(ElementHandlerContext context)
        {
            if (!IsPipeAccessory(context.CloudElement))
            {
                return false;
            }
            // Only piping connectors are kept, so connectors of other domains do not affect the
            // count.
            var pipingConnectors = context.CloudElement.FamilyInstance.MEPModel.ConnectorManager.Connectors
                .Cast<Connector>().Where(IsPipingConnector).ToArray();

            // если более 2 или менее одного штуцера
            if (pipingConnectors.Length > 2 || pipingConnectors.Length == 0)
            {
                return false;
            }
            // если только один штуцер подключен
            return pipingConnectors.Count(c => c.IsConnected) == 1;
        }

        public override ElementHandlerResult Handle(ElementHandlerContext context)
        {
            var isFixed = CheckElementSizeIsFixed(context.CloudElement, context.HydronicSystem);
            context.HydronicSystem.AddCap(context.CloudElement.Element, isFixed, false);

            return ElementHandlerResult.SuccessResult();
        }
    }
}
