/*
 * Holds one settings row: a maximum diameter, maximum velocity and maximum specific pressure loss
 * for a pipe segment name. Its key of segment name plus diameter is what CommonSettingsModel uses
 * to detect duplicate and deleted rows.
 */
using Newtonsoft.Json;
using PrivoNo.Library;
using PrivoNo.Resources;
using PrivoNo.Settings;

namespace PrivoNo.EngineeringSystems.Calculation
{
	public class RowSettingsModel : CloudModel, System.ICloneable
	{
		[JsonConstructor]
		public RowSettingsModel()
		{
		}

		/// <summary>
		/// The segment name defaults to an empty string when omitted.
		/// </summary>
		public RowSettingsModel(int diameter, double velocity, double dp, string pipeSegmentName = "")
		{
			Diameter = diameter;
			Velocity = velocity;
			DP = dp;
			PipeSegmentName = pipeSegmentName;
		}

		public override void ValidateInternal()
		{
			// Diameter is an int compared against EPS, so any diameter of zero or less fails. Each
			// failing value adds its own error.
			if (Diameter < Constants.EPS)
			{
				Errors.Add("Максимальный диаметр должен быть больше нуля.");
			}
			if (Velocity < Constants.EPS)
			{
				Errors.Add("Максимальная скорость должна быть больше нуля.");
			}
			if (DP < Constants.EPS)
			{
				Errors.Add("Максимальные удельные потери давления должны быть больше нуля.");
			}
		}

		object System.ICloneable.Clone()
		{
			// Clones by copying all four fields into a new row, which also copies the key.
			return new RowSettingsModel(Diameter, Velocity, DP, PipeSegmentName);
		}

		public RowSettingsKeyModel GetKey()
		{
			return new RowSettingsKeyModel(PipeSegmentName, Diameter);
		}

		[JsonProperty]
		public readonly int Diameter;

		[JsonProperty]
		public readonly double Velocity;

		[JsonProperty]
		public readonly double DP;

		[JsonProperty]
		public readonly string PipeSegmentName;

	}
}
