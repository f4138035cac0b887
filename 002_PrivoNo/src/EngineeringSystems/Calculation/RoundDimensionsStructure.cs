/*
 * Models a round cross-section by its nominal, internal and external diameters, exposing the
 * values the shared section base type requires. The internal diameter drives the area, the set
 * check and both the maximal and equivalent internal diameters. The nominal diameter serves as the
 * external equivalent. The external diameter is only stored, serialized and cloned.
 */
using System;
using PrivoNo.Settings;

namespace PrivoNo.EngineeringSystems.Calculation
{
	/// <summary>
	/// Класс описывающий габариты круглого сечения.
	/// </summary>
	public class RoundDimensionsStructure : DimensionsStructure
	{
		private double _diameterExternal;
		private double _diameterNominal;
		private double _diameterInternal;


        public override DimensionsType DimensionsType => DimensionsType.ROUND;

        public double DiameterNominal { get => _diameterNominal; set => _diameterNominal = value; }
        public double DiameterInternal { get => _diameterInternal; set => _diameterInternal = value; }
        public double DiameterExternal { get => _diameterExternal; set => _diameterExternal = value; }

        public override double DiameterMaximalInternal
        {
            get
            {
                return _diameterInternal;
            }
        }

        /// <summary>
        /// Конструктор 
        /// </summary>
        public RoundDimensionsStructure() : this(0, 0, 0)
		{ }
		
		/// <summary>
		/// Эквивалентный диаметр
		/// </summary>
		public override double DiameterEquivalentExternal
		{
			get 
			{ 
                // The nominal diameter, not DiameterExternal, is reported as the external
                // equivalent diameter.
                return _diameterNominal;
			}
		}
		
		/// <summary>
		/// Эквивалентный внутренний диаметр 
		/// </summary>
		public override double DiameterEquivalentInternal
		{
			get 
			{ 
                return _diameterInternal;
			}
		}
		
		/// <summary>
		/// Конструктор
		/// </summary>
		public RoundDimensionsStructure( double diameterNominal, double diameterInternal, double diameterExternal = 0 )
		{
            DiameterNominal = diameterNominal;
            DiameterInternal = diameterInternal;
            // diameterExternal defaults to 0 when the caller omits it.
            DiameterExternal = diameterExternal;
        }

		/// <summary>
		/// Получить размер площади сечения
		/// </summary>
		public override double GetCutArea()
		{
			// This is the area of the internal bore, π·d²/4; d = 100 gives about 7854.
			return (System.Math.PI * DiameterInternal * DiameterInternal) / 4;
		}

		/// <summary>
		/// Проверка на нулевые габариты
		/// </summary>
		public override bool IsSet()
		{
			// Checks only the internal diameter, so a section with a nominal diameter but a zero
			// internal one counts as unset.
			return _diameterInternal > Constants.EPS;
		}

		public override string ToString()
		{
			return "DiameterNominal = " + DiameterNominal + "; DiameterInternal = " + DiameterInternal;
		}

        public override object SerializeDimensions()
        {
            dynamic expando = new System.Dynamic.ExpandoObject();
            expando.DimensionsType = DimensionsType;
            expando.DiameterNominal = DiameterNominal;
            expando.DiameterInternal = DiameterInternal;
            expando.DiameterExternal = DiameterExternal;
            return expando;
        }

        public override DimensionsStructure Clone()
        {
            // Copies all three diameters, whereas AddExternalDimensions drops the external one.
            return new RoundDimensionsStructure(_diameterNominal, _diameterInternal, _diameterExternal);
        }

        public override DimensionsStructure AddExternalDimensions(double Thickness)
        {
            // Adds Thickness to the nominal diameter only and omits the external argument, so the
            // result has DiameterExternal 0.
            return new RoundDimensionsStructure(_diameterNominal + Thickness, _diameterInternal);
        }
    }
}
