/*
 * Each setter writes one input into the shared dynamic JSON object as a string formatted with the
 * en-US culture. Limits go into single top-level fields. Insulation entries are added to
 * ElementsInsulations, keyed by element ID. Local resistance coefficients are written onto
 * matching branches in both T_Branches and X_Branches.
 */
using System;
using System.Dynamic;
using Newtonsoft.Json;
using System.Windows;
using System.Globalization;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;

namespace PrivoNo.EngineeringSystems.Calculation
{
	public partial class EngineeringSystemCalculator
	{

		public void SetHeightToWidthRatioLimit(double HeightToWidthRatioLimit)
		{
			// The en-US culture keeps a period as the decimal separator, so 0.5 is stored as "0.5"
			// even where the current culture would write "0,5".
			JSON.HeightToWidthRatioLimit = Convert.ToString(HeightToWidthRatioLimit, CultureInfo.GetCultureInfo("en-US"));
		}

		public void SetInsulation(int ElementID, int InsulationID, double InsulationThickness)
		{
			string ElementIDAsString = Convert.ToString(ElementID, CultureInfo.GetCultureInfo("en-US"));
			// For element 12, insulation 3 and thickness 0.05, this builds the entry "12": {"ID":
			// "3", "InsulationThickness": "0.05"}.
			dynamic JSONInsulation = new JObject();
			JSONInsulation.ID = Convert.ToString(InsulationID, CultureInfo.GetCultureInfo("en-US"));
			JSONInsulation.InsulationThickness = Convert.ToString(InsulationThickness, CultureInfo.GetCultureInfo("en-US"));
			JSON.ElementsInsulations.Add(new JProperty(ElementIDAsString, JSONInsulation));
		}

		public void SetLocalResistanceCoefficient(int ElementID, double LocalResistanceCoefficient)
		{
			// Both branch lists are scanned, and every branch whose ID equals ElementID is
			// updated. If no branch matches, the JSON is left unchanged.
			foreach (var Branch in JSON.T_Branches)
				if (Branch.ID == ElementID)
					Branch.KMS = Convert.ToString(LocalResistanceCoefficient, CultureInfo.GetCultureInfo("en-US"));
			foreach (var Branch in JSON.X_Branches)
				if (Branch.ID == ElementID)
					Branch.KMS = Convert.ToString(LocalResistanceCoefficient, CultureInfo.GetCultureInfo("en-US"));
		}

		public void SetLocalResistanceCoefficientMode(Boolean UseLocalResistanceCoefficient)
		{
			// The flag is stored as "1" for true and "0" for false.
			JSON.UseLocalResistanceCoefficient = Convert.ToString(Convert.ToInt32(UseLocalResistanceCoefficient));
		}

		public void SetLogFileName(string LogFileName)
		{
		}

		public void SetMaximalFluidMassVelocity(double  MaximalFluidMassVelocity)
		{
			JSON.MaximalFluidMassVelocity = Convert.ToString(MaximalFluidMassVelocity, CultureInfo.GetCultureInfo("en-US"));
		}

		public void SetMaximalFluidVelocity(double MaximalFluidVelocity)
		{
			JSON.MaximalFluidVelocity = Convert.ToString(MaximalFluidVelocity, CultureInfo.GetCultureInfo("en-US"));
		}

		public void SetMaximalSpecificPressureDropOnDuctSegments(double MaximalSpecificPressureDropOnTubes)
		{
			JSON.MaximalSpecificPressureDropOnTubes = Convert.ToString(MaximalSpecificPressureDropOnTubes, CultureInfo.GetCultureInfo("en-US"));
		}

		public void SetMaximalTubeHeight(double MaximalTubeHeight)
		{
			JSON.MaximalTubeHeight = Convert.ToString(MaximalTubeHeight, CultureInfo.GetCultureInfo("en-US"));
		}
	}
}
