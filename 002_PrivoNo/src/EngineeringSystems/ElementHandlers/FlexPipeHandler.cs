using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using PrivoNo.Utils;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    /// <summary>
    /// Handles FlexPipe elements in the hydronic/plumbing system.
    /// </summary>
    public class FlexPipeHandler : ElementHandlerBase
    {
        /// <summary>
        /// Determines if this handler can handle the given element.
        /// </summary>
        /// <param name="context">The handler context.</param>
        /// <returns>True if the element is a FlexPipe.</returns>
        public override bool CanHandle(ElementHandlerContext context)
        {
            return context.CloudElement.Element is FlexPipe;
        }

        /// <summary>
        /// Handles processing of a FlexPipe element.
        /// </summary>
        /// <param name="context">The handler context.</param>
        /// <returns>The result of the handling operation.</returns>
        public override ElementHandlerResult Handle(ElementHandlerContext context)
        {
            // CanHandle only accepts FlexPipe elements, so this cast relies on CanHandle being
            // checked first.
            var flexPipe = (FlexPipe)context.CloudElement.Element;

            // The type and segment are registered before the run is added to the hydronic system.
            context.HydronicSystem.AddPipeType(flexPipe.FlexPipeType);
            context.HydronicSystem.AddFlexPipeSegment(flexPipe);

            // The length comes from the built-in curve length parameter, and the result is
            // converted to meters.
            double length = UnitConversionUtils.ToMetersScalar(flexPipe.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble(), false);

            double diameter = UnitConversionUtils.ToMetersScalar(flexPipe.Diameter, false);

            // The same diameter fills both dimension slots, making a circular section, and the
            // third value is passed as zero.
            var dimensions = new PrivoNo.EngineeringSystems.Calculation.RoundDimensionsStructure(diameter, diameter, 0);

            // The pipe is added as a duct run keyed by its flex pipe type id, tied to its system
            // and that system's base equipment.
            context.HydronicSystem.AddDuct(context.CloudElement.Element, flexPipe.FlexPipeType.Id.IntegerValue, length, CheckElementSizeIsFixed(context.CloudElement, context.HydronicSystem), dimensions, context.System, GetBaseEquipmentId(context.System, context.HydronicSystem));

            return ElementHandlerResult.SuccessResult();
        }
    }
}
