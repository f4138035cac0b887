using System;
using Autodesk.Revit.DB;
using PrivoNo.DB;
using PrivoNo.Library;
using PrivoNo.Parameters;
using PrivoNo.Resources;

namespace PrivoNo.EngineeringSystems.Calculation
{
	internal class VRFSettingsModel : CloudModel
	{
		public VRFSettingsModel(Document document)
		{
			_RevitDocument = document;
			// Any failure reading or validating the stored conditions falls back to the default
			// design conditions instead of throwing.
			try
			{
				foreach (var element in new FilteredElementCollector(_RevitDocument).OfClass(typeof(ProjectInfo)))
				{
					var cloudElement = new CloudElement((ProjectInfo)element, null);

					var param1 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE);
					CoolingDryBulbIn = param1.Value.AsDouble;

					var param2 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE);
					CoolingWetBulbIn = param2.Value.AsDouble;

					var param3 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE);
					CoolingDryBulbOut = param3.Value.AsDouble;

					var param4 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_COOLING_HUMIDITY);
					CoolingHumidity = param4.Value.AsDouble;

					var param5 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE);
					HeatingDryBulbIn = param5.Value.AsDouble;

					var param6 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE);
					HeatingDryBulbOut = param6.Value.AsDouble;

					var param7 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE);
					HeatingWetBulbOut = param7.Value.AsDouble;

					var param8 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY);
					HeatingHumidity = param8.Value.AsDouble;
					// Only the first ProjectInfo whose values pass validation is used; invalid
					// values throw into the catch, which resets to defaults.
					if (Validate(true))
						break;
					throw new Exception(Errors.GetMessages().ToString());
				}
			}
			catch
			{
				SetDefaults();
			}
		}

		/// <summary>
		/// These defaults match the field initializers; keep both in step.
		/// </summary>
		private void SetDefaults()
		{
			CoolingDryBulbIn = 27;
			CoolingWetBulbIn = 19;
			CoolingDryBulbOut = 35;
			CoolingHumidity = 60;
			HeatingDryBulbIn = 20;
			HeatingDryBulbOut = 7;
			HeatingWetBulbOut = 6;
			HeatingHumidity = 60;
		}

		public override void ValidateInternal()
		{
			// Only the inside and cooling wet-bulb temperatures are range checked; outside and
			// humidity values are accepted as read.
			if (CoolingDryBulbIn < -200 || CoolingWetBulbIn < -200 || HeatingDryBulbIn < -200)
			{
				Errors.Add("Некорректные значения температур.");
			}
		}

		public override void SaveInternal()
		{
			using (var transaction = new Transaction(_RevitDocument))
			{
				try
				{
					transaction.Start("Set vrf common parameters.");
					foreach (var element in new FilteredElementCollector(_RevitDocument).OfClass(typeof(ProjectInfo)))
					{
						var cloudElement = new CloudElement((ProjectInfo)element, null);

						var param1 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE);
						// Temperatures are written with Celsius units so the stored value converts
						// into internal units; humidity is written without a unit.
						param1.Set(CoolingDryBulbIn, UnitTypeId.Celsius);

						var param2 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE);
						param2.Set(CoolingWetBulbIn, UnitTypeId.Celsius);

						var param3 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE);
						param3.Set(CoolingDryBulbOut, UnitTypeId.Celsius);

						var param4 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_COOLING_HUMIDITY);
						param4.Set(CoolingHumidity);

						var param5 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE);
						param5.Set(HeatingDryBulbIn, UnitTypeId.Celsius);

						var param6 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE);
						param6.Set(HeatingDryBulbOut, UnitTypeId.Celsius);

						var param7 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE);
						param7.Set(HeatingWetBulbOut, UnitTypeId.Celsius);

						var param8 = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY);
						param8.Set(HeatingHumidity);
						// Commit happens inside the loop so only the first ProjectInfo is written,
						// matching how the constructor reads.
						transaction.Commit();
						break;
					}
				}
				catch
				{
					transaction.RollBack();
					throw new Exception(KnownErrors.CommonVRFParamsNotSet);
				}
			}
		}

		private Document _RevitDocument;

		public double CoolingDryBulbIn = 27;
		public double CoolingWetBulbIn = 19;
		public double CoolingDryBulbOut = 35;
		public double CoolingHumidity = 60;
		public double HeatingDryBulbIn = 20;
		public double HeatingDryBulbOut = 7;
		public double HeatingWetBulbOut = 6;
		public double HeatingHumidity = 60;
	}
}
