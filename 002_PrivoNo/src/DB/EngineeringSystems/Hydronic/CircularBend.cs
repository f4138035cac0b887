/*
 * Wraps a pipe elbow from the Revit model and writes a hydronic calculation result back onto it.
 * The constructor rejects any element without exactly two connectors. SetCalculationResult stores
 * pressure drop, end pressure and temperature as cloud parameters. When the size is not fixed, it
 * also applies the result's nominal diameter through the first connector's size parameter. If that
 * parameter cannot be found or edited, a warning goes onto the owning engineering system instead
 * of an exception.
 */
using System;
using Autodesk.Revit.DB;
using PrivoNo.Parameters;
using PrivoNo.Utils;
using PrivoNo.EngineeringSystems;

namespace PrivoNo.DB.EngineeringSystems.Hydronic
{
    public class CircularBend : EngineeringSystemElement
    {
        public CircularBend(Autodesk.Revit.DB.Element element, PrivoNo.EngineeringSystems.EngineeringSystem engineeringSystem) : base(element, engineeringSystem)
        {
            // The connector count is checked once here, so later code can index _Connectors[0]
            // without a bounds check.
            if (_Connectors.Count != 2)
                throw new Exception(string.Format("Elbow ID = {0} does not contain two connectors.", _Element.Id.IntegerValue));
        }

        public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
        {
            DictCloudParameter dictCloudParameter = this.GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS);
            dictCloudParameter.Set((double)result.PressureDrop, UnitTypeId.Pascals);

            dictCloudParameter = this.GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT);
            dictCloudParameter.Set((double)result.PressureEnd, UnitTypeId.Pascals);

            dictCloudParameter = this.GetParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE);
            dictCloudParameter.Set((double)result.Temp, UnitTypeId.Celsius);

            // A fixed size leaves the model geometry untouched, and only the result parameters
            // above are written.
            if (!isFixedSize)
            {
                var dimensions = DynamicTypeUtils.GetDimensionsProperty(result.Dimensions) as PrivoNo.EngineeringSystems.Calculation.RoundDimensionsStructure;
                SetDiameter(dimensions.DiameterNominal);
            }

            return this;
        }

        private void SetDiameter(double diameter)
        {
            CircularConnectorSizeParameter connectorSize = null;

            try
            {
                // Only connector 0 is looked up, so one parameter sets the elbow's size.
                connectorSize = CircularConnectorSizeParameter.GetParameter(this, _Connectors[0]);
            }
            catch
            {
                this._EngineeringSystem.Warnings.Add(string.Format("Параметр размера у отвода ID = {0} не найден.", _Element.Id.IntegerValue));
                // Returning here keeps the following SetDiameter call from running on a null
                // parameter.
                return;
            }

            try
            {
                connectorSize.SetDiameter(diameter);
            }
            catch
            {
                this._EngineeringSystem.Warnings.Add(string.Format("Не удалось выставить размер отвода ID = {0}. Параметр размера - нередактируемый.", _Element.Id.IntegerValue));
            }
        }
    }
}
