/*
 * Moves hydraulic sizing limits between RowSettingsModel and JSON entries stored as strings. The
 * model constructor formats numbers as text. ToRowSettingsModel parses them back, trying the
 * current culture before the invariant one, and throws FormatException when neither accepts the
 * text. HydraulicSystemSettingsDto wraps a list of these entries.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Resources;

namespace PrivoNo.DataModels
{
	public class HydraulicSettingEntryDto
	{
		public string MaxDiameter {  get; set; }
		public string MaxVelocity {  get; set; }
		public string MaxDp { get; set; }
		/// <summary>
		/// Falls back to Labels.AllTypes when the JSON has no PipeType.
		/// </summary>
		public string PipeType { get; set; } = Labels.AllTypes;

		[JsonConstructor]
		public HydraulicSettingEntryDto() { }

		public HydraulicSettingEntryDto(RowSettingsModel rowSettings)
		{
			PipeType = rowSettings.PipeSegmentName ?? Labels.AllTypes;
			MaxDiameter = rowSettings.Diameter.ToString();
			// Written in the invariant culture without rounding, e.g. 1.5 gives "1.5" on every
			// locale.
			MaxVelocity = rowSettings.Velocity.ToString(CultureInfo.InvariantCulture);
			MaxDp = rowSettings.DP.ToString(CultureInfo.InvariantCulture);
		}
		public RowSettingsModel ToRowSettingsModel()
		{
			// Parsing para valores numéricos
			var culture     = CultureInfo.CurrentCulture;
			var invariant   = CultureInfo.InvariantCulture;

			// Null becomes an empty string, which every parse rejects, so a missing value ends in
			// FormatException.
			string maxDiaStr = (MaxDiameter ?? string.Empty).Trim();
			// The text is parsed as an integer first. It is read as a decimal and rounded only
			// when both cultures reject it. Math.Round rounds halves to even, so "12.5" gives 12
			// and "13.5" gives 14.
			if (!int.TryParse(maxDiaStr, NumberStyles.Integer, culture, out int maxDia) &&
				!int.TryParse(maxDiaStr, NumberStyles.Integer, invariant, out maxDia))
			{
				// Si no entero, intentar decimal y redondear
				if (double.TryParse(maxDiaStr, NumberStyles.Float, culture, out double maxDiaDouble) ||
					double.TryParse(maxDiaStr, NumberStyles.Float, invariant, out maxDiaDouble))
				{
					maxDia = (int)Math.Round(maxDiaDouble);
				}
				else
				{
					throw new FormatException($"Invalid format for {nameof(MaxDiameter)}: '{MaxDiameter}'");
				}
			}

			string velStr = (MaxVelocity ?? string.Empty).Trim();
			// The current culture wins when both accept. In a comma-decimal culture "1,5" reads as
			// 1.5, but the invariant culture with NumberStyles.Float rejects the comma.
			if (!double.TryParse(velStr, NumberStyles.Float, culture, out double maxVel) &&
				!double.TryParse(velStr, NumberStyles.Float, invariant, out maxVel))
			{
				throw new FormatException($"Invalid format for {nameof(MaxVelocity)}: '{MaxVelocity}'");
			}

			string dpStr = (MaxDp ?? string.Empty).Trim();
			if (!double.TryParse(dpStr, NumberStyles.Float, culture, out double maxDp) &&
				!double.TryParse(dpStr, NumberStyles.Float, invariant, out maxDp))
			{
				throw new FormatException($"Invalid format for {nameof(MaxDp)}: '{MaxDp}'");
			}

			return new RowSettingsModel(
				diameter: maxDia,
				velocity: maxVel,
				dp: maxDp,
				pipeSegmentName: PipeType
			);
		}
	}

	public class HydraulicSystemSettingsDto
	{
		[JsonConstructor]
		public HydraulicSystemSettingsDto() {}
		/// <summary>
		/// Left uninitialized, so it stays null unless the JSON or a caller sets it.
		/// </summary>
		public List<HydraulicSettingEntryDto> Settings { get; set; }
	}
}
