/*
 * Turns Revit pipe-fitting family instances into calculator elements of a hydronic system, chosen
 * by the family's part type. Handle reads the part type and checks whether the element's size is
 * fixed. Caps at a terminal position, transitions and tees go straight to the hydronic system.
 * Flanges, elbows and unions get a DTO from the creation helper, which is serialized as a JObject
 * into the calculator's JSON lists, and its id is recorded as the last created id. Any other part
 * type is stored as a temporary element.
 */
using Autodesk.Revit.DB.Plumbing;
using System;
using PrivoNo.DataModels;
using PrivoNo.EngineeringSystems.Helpers;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using System.Globalization;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public class FittingHandler : ElementHandlerBase
    {
        /// <summary>
        /// Returns false for anything that is not a family instance, even if its category id is the
        /// pipe-fitting one.
        /// </summary>
        public override bool CanHandle(ElementHandlerContext context)
        {
            return context.CloudElement.IsFamilyInstance &&
                context.CloudElement.CategoryId == (int)BuiltInCategory.OST_PipeFitting;
        }

        public override ElementHandlerResult Handle(ElementHandlerContext context)
        {
            // The part type is read from the family, not the instance or symbol, so every instance
            // of one family gets the same branch.
            var typeParameter = context.CloudElement.FamilyInstance.Symbol.Family.get_Parameter(BuiltInParameter.RBS_FAMILY_CONTENT_PART_TYPE);

            // A family without the part-type parameter can't be classified, so processing stops
            // with a known error naming the element id.
            if (typeParameter == null)
            {
                throw new KnownErrorException(
                    string.Format(KnownErrors.NoTypeSpecifiedForFitting, context.CloudElement.Id));
            }

            // The stored integer is cast straight to PartType, and any value without a case below
            // falls to the default branch.
            var fittingPartType = (PartType)typeParameter.AsInteger();

            // This is computed before the cap check, so caps also carry the fixed-size flag.
            var fixedSize = CheckElementSizeIsFixed(context.CloudElement, context.HydronicSystem);

            // A cap that is not terminal has no case in the switch, so it ends up as a temporary
            // element instead of a calculator cap.
            if (IsTerminalElement(context) && fittingPartType == PartType.Cap)
            {
                context.HydronicSystem.AddCap(context.CloudElement.Element, fixedSize);

                return ElementHandlerResult.SuccessResult();
            }

            // The base equipment id is passed to every part-specific call except the terminal cap.
            var equipId = GetBaseEquipmentId(context.System, context.HydronicSystem);

            switch (fittingPartType)
            {
                case PartType.Transition:
                    context.HydronicSystem.AddReduction(context.CloudElement.Element, context.Inverse, context.PreviousElementId, fixedSize, equipId);
                    break;
                case PartType.PipeFlange:
                    {
                        // The helper returns a part-specific DTO, and this cast only holds if the
                        // helper builds a FlangeDto for PartType.PipeFlange.
                        var flangeFittingDto = (FlangeDto)HydronicFittingCreationHelper.GetFittingDto(context, fixedSize, context.PreviousElementId, equipId, fittingPartType);
                        FlushFlangeToCalculator(context, flangeFittingDto);
                        break;
                    }
                case PartType.Tee:
                    context.HydronicSystem.Add_T_Branch(context.CloudElement.Element, context.Inverse, context.PreviousElementId, fixedSize, equipId);
                    break;
                case PartType.Elbow:
                {
                    var circularBend = (CircularBendDto)HydronicFittingCreationHelper.GetFittingDto(context, fixedSize, context.PreviousElementId, equipId, fittingPartType);
                        FlushCircularBendJsonToCalculator(context, circularBend);
                    break;
                }
                case PartType.Union:
                {
                    var unionFittingDto = (UnionFittingDto)HydronicFittingCreationHelper.GetFittingDto(context, fixedSize, context.PreviousElementId, equipId, fittingPartType);
                        FlushUnionToCalculator(context, unionFittingDto);
                    break;
                }

                // These elements are kept as temporary elements keyed by the cloud element id
                // instead of being sent to the calculator.
                default:
                    context.HydronicSystem.AddTemporaryElement(context.CloudElement.Id, context.CloudElement);
                    break;
            }

            return ElementHandlerResult.SuccessResult();
        }


        private static void FlushFlangeToCalculator(ElementHandlerContext context, FlangeDto dto)
        {
            // With a dynamic JObject, each assignment adds a JSON property under that name.
            dynamic json = new JObject();
            // Formatting with the en-US culture keeps the id string independent of the machine's
            // current culture.
            json.ID = Convert.ToString(dto.Id, CultureInfo.GetCultureInfo("en-US"));
            json.Length = dto.Length;
            json.InputDimensions = dto.InputDimensions.GetDynamicData();
            json.OutputDimensions = dto.OutputDimensions.GetDynamicData();
            json.UseFixedSeria = dto.UseFixedSeria;
            // A SystemId of zero leaves the key out entirely instead of writing "0".
            if (dto.SystemId != 0)
                json.SystemId = Convert.ToString(dto.SystemId, CultureInfo.GetCultureInfo("en-US"));
            context.HydronicSystem.Calculator.JSON.Flanges.Add(json);
            // This is overwritten after each add, so it names the most recently serialized
            // fitting.
            context.HydronicSystem.Calculator.LastCreatedElementId = dto.Id;
        }

        private static void FlushCircularBendJsonToCalculator(ElementHandlerContext context, CircularBendDto dto)
        {
            dynamic json = new JObject();
            json.ID = Convert.ToString(dto.Id, CultureInfo.GetCultureInfo("en-US"));
            json.KMS = dto.Kms;
            // The array gets one object per DTO end, holding its coordinates, connected element
            // id, flow direction, dimensions and output flag.
            json.Ends = new JArray();
            foreach (FittingEndDto end in dto.Ends)
            {
                dynamic jsonEnd = new JObject();
                jsonEnd.X = end.X;
                jsonEnd.Y = end.Y;
                jsonEnd.Z = end.Z;
                jsonEnd.C_ID = end.ConnectedElementId;
                jsonEnd.Dir = end.FlowDirection;
                jsonEnd.Dimensions = end.Dimensions.GetDynamicData();
                jsonEnd.FillOutputs = end.FillOutputs;
                json.Ends.Add(jsonEnd);
            }
            json.UseFixedSeria = dto.UseFixedSeria;
            if (dto.SystemId != 0)
                json.SystemId = dto.SystemId;
            context.HydronicSystem.Calculator.JSON.CircularBends.Add(json);
            context.HydronicSystem.Calculator.LastCreatedElementId = dto.Id;
        }

        private static void FlushUnionToCalculator(ElementHandlerContext context, UnionFittingDto dto)
        {
            dynamic json = new JObject();
            json.ID = Convert.ToString(dto.Id, CultureInfo.GetCultureInfo("en-US"));
            json.Length = dto.Length;
            // The union's single Dimensions set is written under the InputDimensions key, and no
            // OutputDimensions key is added.
            json.InputDimensions = dto.Dimensions.GetDynamicData();
            json.KMS = dto.Kms;

            json.UseFixedSeria = dto.UseFixedSeria;
            if (dto.SystemId != 0)
                json.SystemId = Convert.ToString(dto.SystemId, CultureInfo.GetCultureInfo("en-US"));
            context.HydronicSystem.Calculator.JSON.UnionFittings.Add(json);
            context.HydronicSystem.Calculator.LastCreatedElementId = dto.Id;
        }
    }
}
