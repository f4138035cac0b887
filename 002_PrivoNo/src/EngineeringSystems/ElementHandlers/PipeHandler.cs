/*
 * Adds each Revit pipe to the hydronic system as a round duct segment. CanHandle picks elements by
 * their cloud type name. Handle first requires a pipe segment, then registers the pipe type. It
 * then reads the length and diameter, converted to metres, and adds the duct with its fixed-size
 * flag, system and base equipment id.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using PrivoNo.Library.Exceptions;
using PrivoNo.Utils;
using PrivoNo.EngineeringSystems.Calculation;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public class PipeHandler : ElementHandlerBase
    {
        public override bool CanHandle(ElementHandlerContext context)
        {
            return context.CloudElement.TypeName == "Pipe";
        }

        public override ElementHandlerResult Handle(ElementHandlerContext context)
        {
            var pipe = (Pipe)context.CloudElement.Element;

            // Without a segment, the error reports the missing size as twice the first connector's
            // radius in millimetres. The size is formatted with the invariant culture, so the
            // decimal separator is always a point.
            if (pipe.PipeSegment == null)
            {
                var diameter = UnitConversionUtils.ToMillimeters(pipe.ConnectorManager.Connectors
                    .Cast<Connector>().First().Radius * 2, false);
                throw new KnownErrorException("Не удалось определить сегмент трубы",
                    $"ID трубы = {pipe.Id.IntegerValue}.\nНе удалось определить сегмент трубы. Необходимо добавить размер трубы '{diameter.ToString(System.Globalization.CultureInfo.InvariantCulture)}' мм. в настройки трассировки.");
            }

            // Registers the pipe type whose integer id is passed to AddDuct below.
            context.HydronicSystem.AddPipeType(pipe.PipeType);

            var length = UnitConversionUtils.ToMetersScalar(pipe.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble(), false);
            double pipeDiameter = UnitConversionUtils.ToMetersScalar(pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble(), false);
            // The round profile gets the diameter as both of its dimensions, so a 0.05 m pipe
            // becomes 0.05 by 0.05.
            DimensionsStructure ductParams = new RoundDimensionsStructure(pipeDiameter, pipeDiameter, 0);
            
            context.HydronicSystem.AddDuct(context.CloudElement.Element, pipe.PipeType.Id.IntegerValue, length, 
                CheckElementSizeIsFixed(context.CloudElement, context.HydronicSystem), ductParams, context.System, GetBaseEquipmentId(context.System, context.HydronicSystem));
            
            return ElementHandlerResult.SuccessResult();
        }
    }
}
