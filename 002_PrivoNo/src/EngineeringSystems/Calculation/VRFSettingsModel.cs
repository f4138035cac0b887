/*
 * Holds indoor and outdoor design conditions for VRF cooling and heating, stored as parameters on
 * the project information element. The constructor reads all eight values from the first
 * ProjectInfo element and keeps them only if validation passes. Any failure there, whether a read
 * or the validation, replaces every value with built-in defaults. SaveInternal writes the values
 * back to the first ProjectInfo element in one transaction, with temperatures in Celsius, and
 * turns any failure into a rollback and an exception.
 */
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
			try
			{
				foreach (var element in new FilteredElementCollector(_RevitDocument).OfClass(typeof(ProjectInfo)))
				{
					var cloudElement = new CloudElement((ProjectInfo)element, null);

					CoolingDryBulbIn = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE).Value.AsDouble;

					CoolingWetBulbIn = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE).Value.AsDouble;

					CoolingDryBulbOut = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE).Value.AsDouble;

					CoolingHumidity = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_COOLING_HUMIDITY).Value.AsDouble;

					HeatingDryBulbIn = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE).Value.AsDouble;

					HeatingDryBulbOut = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE).Value.AsDouble;

					HeatingWetBulbOut = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE).Value.AsDouble;

					HeatingHumidity = cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY).Value.AsDouble;
					// Passing validation stops after the first ProjectInfo element. Failing
					// throws, so the catch below resets the values.
					if (Validate(true))
						break;
					throw new Exception(Errors.GetMessages().ToString());
				}
			}
			catch
			{
				// SetDefaults overwrites all eight fields, so values read before a failure are not
				// left mixed with defaults.
				SetDefaults();
			}
		}

		private void SetDefaults()
		{
			// These match the field initializers and must be kept in step with them.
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
			// Only these three temperatures are checked, each against a floor of -200. The outdoor
			// temperatures and both humidities pass without a check.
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

						cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE).Set(CoolingDryBulbIn, UnitTypeId.Celsius);

						cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE).Set(CoolingWetBulbIn, UnitTypeId.Celsius);

						cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE).Set(CoolingDryBulbOut, UnitTypeId.Celsius);

						// Humidity values are set without a unit type, unlike the temperatures.
						cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_COOLING_HUMIDITY).Set(CoolingHumidity);

						cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE).Set(HeatingDryBulbIn, UnitTypeId.Celsius);

						cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE).Set(HeatingDryBulbOut, UnitTypeId.Celsius);

						cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE).Set(HeatingWetBulbOut, UnitTypeId.Celsius);

						cloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY).Set(HeatingHumidity);
						// Commit and break sit inside the loop, so only the first ProjectInfo
						// element is written.
						transaction.Commit();
						break;
					}
				}
				catch
				{
					// Any failure rolls back every value set so far and surfaces as one exception
					// carrying the KnownErrors.CommonVRFParamsNotSet message.
					transaction.RollBack();
					throw new Exception(KnownErrors.CommonVRFParamsNotSet);
				}
			}
		}

		private Document _RevitDocument;

		/// <summary>
		/// If the document has no ProjectInfo element, the constructor's loop never runs and these
		/// initializer values remain.
		/// </summary>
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
