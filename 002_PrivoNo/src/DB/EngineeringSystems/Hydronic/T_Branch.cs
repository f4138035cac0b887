/*
 * Wraps a three-connector pipe tee and writes a hydronic calculation result back onto it. Pressure
 * drop, end pressure and temperature go into cloud parameters the same way as for the elbow.
 * Unless the size is fixed, the main-run and side-branch nominal diameters from the result are
 * applied. SetDiameter first finds the straight run as the connector pair that is nearly opposite.
 * It then picks which size parameters to set according to which connectors share a parameter.
 * Unlike the elbow, lookup or edit failures are not caught here and propagate to the caller.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using PrivoNo.Parameters;
using PrivoNo.Utils;
using PrivoNo.EngineeringSystems;
using PrivoNo.Settings;

namespace PrivoNo.DB.EngineeringSystems.Hydronic
{
    public class T_Branch : EngineeringSystemElement
    {
        public T_Branch(Autodesk.Revit.DB.Element element, PrivoNo.EngineeringSystems.EngineeringSystem engineeringSystem) : base(element, engineeringSystem)
        {
            // Exactly three connectors are required, because SetDiameter indexes _Connectors[0] to
            // [2] directly.
            if (_Connectors.Count != 3)
                throw new Exception(string.Format("The tee ID = {0} does not contain three connectors.", _Element.Id.IntegerValue));
        }

        public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
        {
            DictCloudParameter dictCloudParameter = this.GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS);
            dictCloudParameter.Set((double)result.PressureDrop, UnitTypeId.Pascals);

            dictCloudParameter = this.GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT);
            dictCloudParameter.Set((double)result.PressureEnd, UnitTypeId.Pascals);

            dictCloudParameter = this.GetParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE);
            dictCloudParameter.Set((double)result.Temp, UnitTypeId.Celsius);

            if (!isFixedSize)
            {
                var mainDimensions = DynamicTypeUtils.GetDimensionsProperty(result.MainDimensions) as PrivoNo.EngineeringSystems.Calculation.RoundDimensionsStructure;
                var sideDimensions = DynamicTypeUtils.GetDimensionsProperty(result.SideDimensions) as PrivoNo.EngineeringSystems.Calculation.RoundDimensionsStructure;
                SetDiameter(mainDimensions.DiameterNominal, sideDimensions.DiameterNominal);
            }

            return this;
        }

        private void SetDiameter(double mainDiameter, double sideDiameter)
        {
            CloudConnector mainConnector1;
            CloudConnector mainConnector2;
            CloudConnector sideConnector;

            // A pair counts as the straight run when its angle differs from 180 by less than the
            // tolerance constant. For example, 178° passes if the tolerance exceeds 2. Pairs 0–1
            // and 0–2 are tested, and otherwise 1–2 is assumed without a check, which makes
            // connector 0 the side branch.
            if (Math.Abs(_Connectors[0].AngleTo(_Connectors[1]) - 180.0) < Constants.ENGINEERING_SYSTEM_T_BRANCH_MAX_ANGLE_DIFFERENCE_DEGREES)
            {
                mainConnector1 = _Connectors[0];
                mainConnector2 = _Connectors[1];
                sideConnector = _Connectors[2];
            }
            else if (Math.Abs(_Connectors[0].AngleTo(_Connectors[2]) - 180.0) < Constants.ENGINEERING_SYSTEM_T_BRANCH_MAX_ANGLE_DIFFERENCE_DEGREES)
            {
                mainConnector1 = _Connectors[0];
                mainConnector2 = _Connectors[2];
                sideConnector = _Connectors[1];
            }
            else
            {
                mainConnector1 = _Connectors[1];
                mainConnector2 = _Connectors[2];
                sideConnector = _Connectors[0];
            }

            CircularConnectorSizeParameter ParameterMainConnector1 = CircularConnectorSizeParameter.GetParameter(this, mainConnector1);
            CircularConnectorSizeParameter ParameterMainConnector2 = CircularConnectorSizeParameter.GetParameter(this, mainConnector2);
            CircularConnectorSizeParameter ParameterSideConnector = CircularConnectorSizeParameter.GetParameter(this, sideConnector);

            // When one parameter drives all three connectors, only one value can be stored, so the
            // larger diameter wins. For example, main 50 and side 32 gives 50.
            if (ParameterMainConnector1.ParameterId == ParameterMainConnector2.ParameterId && ParameterMainConnector2.ParameterId == ParameterSideConnector.ParameterId)
            {
                ParameterMainConnector1.SetDiameter(Math.Max(mainDiameter, sideDiameter));
            }
            else if (ParameterMainConnector1.ParameterId == ParameterMainConnector2.ParameterId && ParameterMainConnector2.ParameterId != ParameterSideConnector.ParameterId)
            {
                ParameterMainConnector1.SetDiameter(mainDiameter);
                ParameterSideConnector.SetDiameter(sideDiameter);
            }
            else if (ParameterMainConnector1.ParameterId != ParameterMainConnector2.ParameterId && ParameterMainConnector2.ParameterId != ParameterSideConnector.ParameterId && ParameterSideConnector.ParameterId != ParameterMainConnector1.ParameterId)
            {
                ParameterMainConnector1.SetDiameter(mainDiameter);
                ParameterMainConnector2.SetDiameter(mainDiameter);
                ParameterSideConnector.SetDiameter(sideDiameter);
            }
            else
            {
                ParameterMainConnector1.SetDiameter(Math.Max(mainDiameter, sideDiameter));
                ParameterMainConnector2.SetDiameter(Math.Max(mainDiameter, sideDiameter));
                ParameterSideConnector.SetDiameter(Math.Max(mainDiameter, sideDiameter));
            }
        }
    }
}
