/*
 * Recognises a pipe accessory whose piping connectors are exactly two, both on the current system,
 * flowing In and Out or both Bidirectional. It feeds that accessory to the calculator as an
 * unknown simple accessory. Handle adds a warning naming the element and picks the pressure loss
 * and the fixed-size flag. AddSimpleUnknownPipeAccessory then appends the JSON entry and marks its
 * ID as the last created element.
 */
using System;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using PrivoNo.DB;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public class UnknownSimpleAccessoryHandler
        : ElementHandlerBase
    {
        public override bool CanHandle(ElementHandlerContext context)
        {
            if (!IsPipeAccessory(context.CloudElement))
            {
                return false;
            }

            Connector[] connectors =
                context.CloudElement.FamilyInstance.MEPModel.ConnectorManager.Connectors.Cast<Connector>()
                    .Where(IsPipingConnector)
                    .ToArray();

            Connector[] currentSystemConnectors =
                connectors
                    .Where(
                        c => IsCurrentSystemConnector(c, context.System)
                    )
                    .ToArray();

            // Any piping connector outside the current system, or a count other than two, rejects
            // the element. For example, two connectors on this system plus one on another give 3
            // against 2.
            if (currentSystemConnectors.Length != 2 || connectors.Length != currentSystemConnectors.Length)
            {
                return false;
            }

            // Both arrays now hold the same two connectors, so checking connectors[0] and
            // connectors[1] covers every piping connector.
            bool haveInAndOutConnectors =
                ( connectors[0].Direction == FlowDirectionType.In
                  && connectors[1].Direction == FlowDirectionType.Out )
                || ( connectors[0].Direction == FlowDirectionType.Out
                     && connectors[1].Direction == FlowDirectionType.In );

            if (haveInAndOutConnectors)
            {
                return true;
            }

            // Two Bidirectional connectors also qualify; a mix such as In with Bidirectional is
            // rejected.
            return connectors.All(c => c.Direction == FlowDirectionType.Bidirectional);
        }

        public override ElementHandlerResult Handle(ElementHandlerContext context)
        {
            context.HydronicSystem.Warnings.Add(
                $"Элемент {context.CloudElement.Id} является неизвестной арматурой трубопровода с 1 входом и 1 выходом"
            );

            double pressureLoss = 0;

            // DP stays 0 when the parameter is absent or not above zero within Constants.EPS. A
            // positive value is used as stored, without the Pascal conversion that
            // UnknownElementHandler applies.
            if (
                context.CloudElement.TryGetParameter(
                    CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS,
                    out DictCloudParameter paramDP
                ) && Comparers.IsGreaterThan(paramDP.Value.AsDouble, 0, Constants.EPS)
            )
            {
                pressureLoss = paramDP.Value.AsDouble;
            }

            // A fixed series set for the whole context forces a fixed size; otherwise the
            // element's own check decides.
            bool useFixedSize = context.FixSeria || CheckElementSizeIsFixed(context.CloudElement, context.HydronicSystem);

            AddSimpleUnknownPipeAccessory(context, pressureLoss, useFixedSize);

            return ElementHandlerResult.SuccessResult();
        }

        private static void AddSimpleUnknownPipeAccessory(
            ElementHandlerContext context,
            double pressureLoss,
            bool useFixedSize
        )
        {
            dynamic json = new JObject();

            json.DP = Convert.ToString(
                pressureLoss,
                CultureInfo.GetCultureInfo("en-US")
            );

            json.UseFixedSeria = useFixedSize;
            json.Outputs = new JArray();

            // SystemId is left out entirely when the system's ID is 0, unlike in
            // UnknownElementHandler.
            if (context.System.Id.IntegerValue != 0)
            {
                json.SystemId = Convert.ToString(
                    context.System.Id.IntegerValue,
                    CultureInfo.GetCultureInfo("en-US")
                );
            }

            int elementNonZeroId = context.CloudElement.Id;

            //если используется отрицательный Id
            if (context.UseNegativeId)
            {
                // With negative IDs, the written ID comes from the calculator and the model
                // element ID moves to OriginalID. LastCreatedElementId later receives this same
                // value.
                elementNonZeroId = context.HydronicSystem.Calculator.GetNextNegativeId();
                json.OriginalID = Convert.ToString(
                    context.CloudElement.Id,
                    CultureInfo.GetCultureInfo("en-US")
                );
            }


            json.ID = Convert.ToString(
                elementNonZeroId,
                CultureInfo.GetCultureInfo("en-US")
            );

            context.HydronicSystem.Calculator.JSON.UnknownSimpleAccessory.Add(
                json
            );

            // Последний созданный элемент
            context.HydronicSystem.Calculator.LastCreatedElementId = elementNonZeroId;
        }
    }
}
