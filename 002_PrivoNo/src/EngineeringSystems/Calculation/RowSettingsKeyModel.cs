/*
 * Immutable key pairing a pipe segment name with an integer diameter, used to group rows by
 * segment type and size. Equality and hashing both compare the name ordinally and the diameter
 * exactly, so equal keys hash alike. Ordering puts the all-types label first, then other names in
 * ordinal order, with each name sorted by diameter.
 */
using System;

using PrivoNo.Equipment;
using PrivoNo.Resources;

namespace PrivoNo.EngineeringSystems.Calculation
{
	/// <summary>
	/// Ключ для словаря с учётом настроек участков с одинаковым размером 
	/// и типом трубопровода
	/// </summary>
	public readonly struct RowSettingsKeyModel : IEquatable<RowSettingsKeyModel>, IComparable<RowSettingsKeyModel>
	{
		public readonly string PipeSegmentName;
		public readonly int Diameter;

		public RowSettingsKeyModel(string pipeSegmentName,
									int diameter)
		{
			PipeSegmentName = pipeSegmentName;
			Diameter = diameter;
		}

		public bool Equals(RowSettingsKeyModel other)
		{
			return Diameter == other.Diameter &&
				string.Equals(PipeSegmentName, other.PipeSegmentName, StringComparison.Ordinal);
		}

		public override bool Equals(object? obj)
		{
			return obj is RowSettingsKeyModel other && Equals(other);
		}

		public static bool operator ==(RowSettingsKeyModel left, RowSettingsKeyModel right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(RowSettingsKeyModel left, RowSettingsKeyModel right)
		{
			return !left.Equals(right);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Combines with 17 and 23 inside unchecked so overflow wraps; diameter 50 with a
				// null name gives (17·23+50)·23 = 10143.
				int hashCode = 17;
				hashCode = hashCode * 23 + Diameter.GetHashCode();
				hashCode = hashCode * 23 + (PipeSegmentName != null ? StringComparer.Ordinal.GetHashCode(PipeSegmentName) : 0);
				return hashCode;
			}
		}

		/// <summary>
		/// Сравнивает оба ключа
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int CompareTo(RowSettingsKeyModel other)
		{
			// Подгонка под пустые строки, чтобы константные строки были выше

			if (PipeSegmentName == Labels.AllTypes)
			{
				if (other.PipeSegmentName != Labels.AllTypes)
				{
					return -1;
				}
				return Diameter.CompareTo(other.Diameter);
			}

			// Reached only when this key is not the all-types label, so the other key sorts first.
			if (other.PipeSegmentName == Labels.AllTypes)
			{
				return 1;
			}

			// Diameters break ties only within one name; different names compare ordinally.
			if (PipeSegmentName == other.PipeSegmentName)
			{
				return Diameter.CompareTo(other.Diameter);
			}

			return string.CompareOrdinal(PipeSegmentName, other.PipeSegmentName);
		}
	}
}
