/*
 * Writes a dynamic ventilation calculation result onto this Revit element's parameters, then may
 * switch its family type to the result's model name, adding a warning to the system when the
 * switch fails. Errors while writing volume flow or model, or reading the flag, are ignored, but
 * the pressure and setting writes let exceptions escape.
 */
using System;

using Autodesk.Revit.DB;

using PrivoNo.EngineeringSystems;
using PrivoNo.Interface;
using PrivoNo.Parameters;
using PrivoNo.Utils;

namespace PrivoNo.DB.EngineeringSystems.Ventilation
{
	public class RegulatingTerminal : EngineeringSystemElement
	{
		public RegulatingTerminal(Element element, EngineeringSystem engineeringSystem) :
			base(element, engineeringSystem)
		{
		}

		/// <summary>
		/// Members of result are bound at runtime, so a missing member throws when accessed; the
		/// method returns this same element.
		/// </summary>
		public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
		{
			try
			{
				var parameterVolumeFlow = GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW);
				parameterVolumeFlow.Set((double) result.VolumeFlow, UnitTypeId.CubicMetersPerSecond);
			}
			catch
			{
			}

			var parameterPressureLoss = GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS);
			parameterPressureLoss.Set((double) result.PressureDrop, UnitTypeId.Pascals);

			var parameterTotalPressureLoss = GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT);
			parameterTotalPressureLoss.Set((double) result.PressureEnd, UnitTypeId.Pascals);


			// The angle is stored as text, whatever its numeric type.
			GetParameter(CloudParameters.HCP_EQUIPMENT_FLOW_REGULATOR_SETTING).Set(result.SettingAngle.ToString());

			try
			{
				GetParameter(CloudParameters.HCP_EQUIPMENT_MODEL).Set((result.SeriaName.ToString()));
			}
			catch
			{
			}

			// Defaults to false, so a missing or unreadable flag still allows the type change.
			var parameterDoNotChangeFamilyType = false;

			try
			{
				parameterDoNotChangeFamilyType = GetParameter(CloudParameters
					.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES).Value.AsBool;
			}
			catch
			{
			}

			// Выбираем типоразмер воздухораспределителя и проверяем пользовательский параметр Тип воздухораспределителя.
			if (!isFixedSize && !parameterDoNotChangeFamilyType)
				if (!FamilyUtils.ChangeFamilyType(_EngineeringSystem.RevitDocument, _Element, Convert.ToString(result.SeriaName), false))
				{
					// The warning names the model and the result ID.
					_EngineeringSystem.Warnings.Add(string.Format(Resources.Warnings.CannotSetDamperType, result.SeriaName, result.ID));
				}

			return this;
		}
	}
}
