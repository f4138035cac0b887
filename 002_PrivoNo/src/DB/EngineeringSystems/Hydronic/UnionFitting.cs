/*
 * Wraps a union-style fitting in an engineering system so it can be detached from its neighbours,
 * re-attached later, and given calculation results. DisconnectElement records, for each of the
 * fitting's own connector Ids, the connector it was joined to and then breaks that link.
 * ReconnectElement replays that record, so it must run after DisconnectElement on the same
 * instance. SetCalculationResult stores pressure loss, system pressure and temperature. For sized
 * runs it also passes the nominal diameter to SetDiameter, which records failures as system
 * warnings instead of throwing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoNo.EngineeringSystems;
using PrivoNo.Parameters;
using PrivoNo.Utils;
using PrivoNo.EngineeringSystems.Calculation;

namespace PrivoNo.DB.EngineeringSystems.Hydronic
{
    public class UnionFitting : EngineeringSystemElement
    {
        /// <summary>
        /// Maps each of this fitting's connector Ids to the connector it was attached to before
        /// DisconnectElement. The map is never cleared, so a second DisconnectElement that meets an
        /// Id already recorded throws from Dictionary.Add.
        /// </summary>
        Dictionary<int, Connector> refConnectors = new Dictionary<int, Connector>();
        public UnionFitting(Element element, EngineeringSystem engineeringSystem)
                : base(element, engineeringSystem)
        { }

        public void DisconnectElement()
        {
            foreach (Connector conn in FamilyInstance.MEPModel.ConnectorManager.Connectors.Cast<Connector>())
            {
                Connector refConn = EngineeringSystemUtils.GetConnectedConnector(conn);
                if (refConn != null)
                {
                    refConnectors.Add(conn.Id, refConn);
                    conn.DisconnectFrom(refConn);
                }
            }
        }
        public void ReconnectElement()
        {
            foreach (KeyValuePair<int, Connector> item in refConnectors)
            {
                // Lookup finds the connector by its stored Id, so reconnection depends on the
                // fitting keeping the same connector Ids between the two calls.
                FamilyInstance.MEPModel.ConnectorManager.Lookup(item.Key).ConnectTo(item.Value);
            }
        }

        public override CloudElement SetCalculationResult(dynamic result, Boolean isFixedSize)
        {
            //Записываем Потери давления на оборудовании
            GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).Set((double)result.PressureDrop, UnitTypeId.Pascals);
            //Записываем Потери давления в системе
            GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT).Set((double)result.PressureEnd, UnitTypeId.Pascals);
            //Записываем температуру в элементе
            GetParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE).Set((double)result.Temp, UnitTypeId.Celsius);

            // Fixed-size runs keep their current geometry; otherwise the nominal diameter from the
            // input dimensions is written to the first connector.
            if (!isFixedSize)
            {
                RoundDimensionsStructure roundDimStruct = DynamicTypeUtils.GetDimensionsProperty(result.InputDimensions) as RoundDimensionsStructure;
                SetDiameter(roundDimStruct.DiameterNominal);
            }

            return this;
        }

        #region Используется в расчете

        void SetDiameter(Double diameter)
        {
            CircularConnectorSizeParameter connectorSize = null;
            try
            {
                connectorSize = CircularConnectorSizeParameter.GetParameter(this, _Connectors[0]);
            }
            catch
            { _EngineeringSystem.Warnings.Add($"Параметр размера у отвода ID = {_Element.Id.IntegerValue} не найден."); }

            // If the lookup failed, connectorSize is null and this call throws, so the second warning
            // is also recorded.
            try
            { connectorSize.SetDiameter(diameter); }
            catch
            { _EngineeringSystem.Warnings.Add($"Не удалось выставить размер отвода ID = {_Element.Id.IntegerValue}. Параметр размера - нередактируемый."); }
        }

        #endregion
    }
}
