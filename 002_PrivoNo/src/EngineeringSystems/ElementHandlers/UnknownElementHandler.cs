/*
 * Acts as the catch-all handler for an element of a hydronic system. It counts the element's
 * piping connectors and how many of them are connected, and throws a KnownErrorException unless
 * the element has at most one open end. Base equipment that passes this check only records where
 * it connects and is skipped. Any other element is written into the calculator's JSON as an
 * additional element and becomes the calculator's last created element.
 */
using System;
using System.Globalization;
using Autodesk.Revit.DB;
using System.Linq;
using Newtonsoft.Json.Linq;
using PrivoNo.DB;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.Utils;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public class UnknownElementHandler
        : ElementHandlerBase
    {
        /// <summary>
        /// Accepts every context, so any element that reaches this handler is processed by it.
        /// </summary>
        public override bool CanHandle(ElementHandlerContext context)
        {
            return true;
        }

        public override ElementHandlerResult Handle(ElementHandlerContext context)
        {
            // Both counts stay 0 when the element has no family instance, which sends it to the
            // open-end errors below.
            int pipingConnectorsCount = 0;
            int pipingConnectedConnectorsCount = 0;

            if (context.CloudElement.FamilyInstance != null)
            {
                // Keeps the piping connectors only, whatever system they belong to; other
                // connectors (with or without a system) are no open piping ends.
                var pipingConnectors = context.CloudElement.FamilyInstance.MEPModel.ConnectorManager.Connectors
                    .Cast<Connector>()
                    .Where(IsPipingConnector)
                    .ToArray();

                pipingConnectorsCount = pipingConnectors.Length;

                foreach (Connector connector in pipingConnectors)
                {
                    if (connector.IsConnected)
                    {
                        //Если Элемент является базовым оборудованием, запишем его Sourse Location Point, для того
                        //чтобы в дальнейшем различить насколько существенна разница между начальной точкой, высчитанной Еквакалькулятором,
                        //и данной точкой (т.е. реальным расположением разницы)
                        //и указать пользователю на необходимость изменения трассировки
                        if (GetBaseEquipmentId(context.System, context.HydronicSystem) == context.CloudElement.Id)
                        {
                            // When several connectors are connected, the last one in enumeration
                            // order sets the point.
                            context.HydronicSystem.SourceLocationPoint = connector.Origin;
                        }

                        pipingConnectedConnectorsCount++;
                    }
                }
            }

            // Open ends are the connectors minus the connected ones. For example, 2 connectors
            // with 1 connected give 1 open end and pass, while 3 with 1 connected give 2 and fail.
            // An element with no piping connectors fails here whatever else it has.
            if (
                pipingConnectorsCount == 0
                || System.Math.Abs(
                        pipingConnectorsCount - pipingConnectedConnectorsCount
                    ) > 1
            )
            {
                // A terminal element gets its own resource message before the open-end counts are
                // compared.
                if (IsTerminalElement(context))
                {
                    throw new KnownErrorException(
                        string.Format(
                            KnownErrors.WrongTerminalElement
                            , context.CloudElement.Id
                        )
                    );
                }

                int id = context.CloudElement.Id;

                // This message needs more than two open ends on an element that is not the
                // starting node of the supply or return tree. For example, 4 connectors with 1
                // connected give 3 open ends; a starting node with the same counts gets the
                // general message below.
                if (
                    ( id != context.HydronicSystem.SupplySystemTree.StartingTreeNode.Id.IntegerValue )
                    && ( id != context.HydronicSystem.ReturnSystemTree.StartingTreeNode.Id.IntegerValue )
                    && ( ( pipingConnectorsCount - pipingConnectedConnectorsCount ) > 2 )
                )
                {
                    throw new KnownErrorException(
                        $"Элемент ID = {context.CloudElement.Id} имеет более двух открытых концов. Необходимо убедиться в том, что в системе присутствует только два открытых конца."
                    );
                }

                throw new KnownErrorException(
                    $"Элемент ID = {context.CloudElement.Id} имеет открытые концы, другие элементы также имеют открытые концы. "
                    + "Необходимо убедиться в том, что в системе присутствует только два открытых конца."
                );
            }

            //если обрабатывается базовое оборудование
            if (GetBaseEquipmentId(context.System, context.HydronicSystem) == context.CloudElement.Id)
            {
                // Base equipment adds nothing to the calculation JSON; its connector point was
                // already stored in the loop above.
                return ElementHandlerResult.SkipResult();
            }

            AddTemporaryElement(context);

            return ElementHandlerResult.SuccessResult();
        }

        /// <summary>
        /// Builds one JSON entry for the element and appends it to AdditionalElements. Handle calls
        /// it only after the connector checks pass and only when the element is not base equipment.
        /// </summary>
        private static void AddTemporaryElement(ElementHandlerContext context)
        {
            CloudElement cloudElement = context.CloudElement;

            // The pressure loss is converted to Pascals before it goes into DP.
            double pressureLoss = cloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS)
                .ConvertValueTo(UnitConversionUtils.Pascals);

            int systemId = context.System.Id.IntegerValue;

            //добавим оборудование в расчет
            dynamic equipmentForCalculateJson = new JObject();

            int elementNonZeroId = cloudElement.Id;

            //если используется отрицательный Id
            if (context.UseNegativeId)
            {
                // With negative IDs, the entry takes a fresh calculator ID and keeps the model
                // element ID in OriginalID.
                elementNonZeroId = context.HydronicSystem.Calculator.GetNextNegativeId();
                equipmentForCalculateJson.OriginalID = Convert.ToString(
                    context.CloudElement.Id,
                    CultureInfo.GetCultureInfo("en-US")
                );
            }

            // Every number is written as a string with en-US formatting, so a value like 1250.5
            // keeps a period as its decimal separator whatever the user's culture.
            equipmentForCalculateJson.ID = Convert.ToString(
                elementNonZeroId,
                CultureInfo.GetCultureInfo("en-US")
            );

            equipmentForCalculateJson.DP = Convert.ToString(
                pressureLoss,
                CultureInfo.GetCultureInfo("en-US")
            );

            equipmentForCalculateJson.Outputs = new JArray();

            // SystemId is written even when the system ID is 0.
            equipmentForCalculateJson.SystemId = Convert.ToString(
                systemId,
                CultureInfo.GetCultureInfo("en-US")
            );

            // After the entry is appended, LastCreatedElementId gets the same ID the entry was
            // written with, negative or not.
            context.HydronicSystem.Calculator.JSON.AdditionalElements.Add(equipmentForCalculateJson);

            // Последний созданный элемент
            context.HydronicSystem.Calculator.LastCreatedElementId = elementNonZeroId;
        }
    }
}
