/*
 * Models a rectangular cross-section by its nominal and internal width and height, and derives
 * equivalent diameters, area and the internal diagonal from them. Setting Width or Height also
 * overwrites the matching internal size. Internal sizes therefore differ from nominal ones only
 * when passed to the four-argument constructor or carried over by AddExternalDimensions. Clone and
 * AddExternalDimensions return new instances and leave this one unchanged.
 */
using System;
using PrivoNo.Settings;

namespace PrivoNo.EngineeringSystems.Calculation
{
    /// <summary>
    /// Класс описывающий габариты прямоугольного сечения.
    /// </summary>
    public class RectangularDimensionsStructure : DimensionsStructure
    {
        private double _width;
        private double _widthInternal;
        private double _height;
        private double _heightInternal;

        public override DimensionsType DimensionsType => DimensionsType.RECTANGULAR;

        public override double DiameterMaximalInternal
        {
            get
            {
                // This is the diagonal of the internal rectangle; a 30 by 40 interior gives 50.
                return Math.Sqrt(Math.Pow(_widthInternal, 2) + Math.Pow(_heightInternal, 2));
            }
        }

        /// <summary>
        /// Конструктор 
        /// </summary>
        public RectangularDimensionsStructure() : this(0, 0, 0, 0)
        { }

        /// <summary>
		/// Эквивалентный диаметр
		/// </summary>
        public override double DiameterEquivalentExternal
        {
            get
            {
                // Uses 2·W·H/(W+H) over the nominal sizes; 200 by 100 gives 40000/300, about
                // 133.3.
                return 2 * _width * _height / (_width + _height);
            }
        }

        /// <summary>
		/// Эквивалентный внутренний диаметр 
		/// </summary>
        public override double DiameterEquivalentInternal
        {
            get
            {
                // Same formula as the external value, applied to the internal sizes.
                return 2 * _widthInternal * _heightInternal / (_widthInternal + _heightInternal);
            }
        }

        public override object SerializeDimensions()
        {
            // Packs the type tag and all four sizes into an ExpandoObject, so they appear as named
            // members.
            dynamic expando = new System.Dynamic.ExpandoObject();
            expando.DimensionsType = DimensionsType;
            expando.Width = Width;
            expando.Height = Height;
            expando.WidthInternal = _widthInternal;
            expando.HeightInternal = _heightInternal;
            return expando;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public RectangularDimensionsStructure(double width, double widthInternal, double height, double heightInternal)
        {
            _width = width;
            _widthInternal = widthInternal;
            _height = height;
            _heightInternal = heightInternal;
        }

        /// <summary>
        /// Ширина номинальная
        /// </summary>
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                // Setting a nominal size also resets its internal size, discarding any distinct
                // internal value.
                _width = value;
                _widthInternal = value;
            }
        }

        /// <summary>
        /// Высота номинальная
        /// </summary>
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
                _heightInternal = value;
            }
        }

        /// <summary>
        /// Получить размер площади сечения
        /// </summary>
        public override double GetCutArea()
        {
            // Uses the nominal sizes, unlike the round section, which uses its internal diameter.
            return _width * _height;
        }

        /// <summary>
        /// Проверка на нулевые габариты
        /// </summary>
        public override bool IsSet()
        {
            // Checks only the nominal sizes, and both must exceed the epsilon, so the default 0 by
            // 0 section counts as unset.
            return _width > Constants.EPS && _height > Constants.EPS;
        }

        public override string ToString()
        {
            return $"WidthNominal = {_width}; WidthInternal = {_widthInternal}; HeightNominal = {_height}; HeightInternal = {_heightInternal}";
        }

        public override DimensionsStructure Clone()
        {
            return new RectangularDimensionsStructure( _width, _widthInternal, _height, _heightInternal );
        }

        public override DimensionsStructure AddExternalDimensions(double Thickness)
        {
            // Adds Thickness once to each nominal side and keeps the internal sizes; 100 by 50
            // with 10 becomes 110 by 60.
            return new RectangularDimensionsStructure( _width + Thickness, _widthInternal, _height + Thickness, _heightInternal);
        }
    }
}
