// Plain stand-in of the Revit API (a host program, not rebuilt here): unit ids and conversions.
// Internal units as the host keeps them: feet, kelvin, radians, kilograms, seconds.
namespace Autodesk.Revit.DB
{
    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId() : this(string.Empty) { }
        public ForgeTypeId(string typeId) { TypeId = typeId ?? string.Empty; }

        public string TypeId { get; }

        public bool Equals(ForgeTypeId other) => other is not null && other.TypeId == TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId.GetHashCode();
        public override string ToString() => TypeId;
        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
    }

    public static class UnitTypeId
    {
        const double Ft = 0.3048;
        /// <summary>
        /// Only the units listed below have factors here. Any other unit id makes UnitUtils throw
        /// System.ArgumentException, while Revit converts every measurable unit.
        /// </summary>
        internal static readonly Dictionary<string, (double Scale, double Offset)> Factors = new();

        static ForgeTypeId Unit(string name, double scale, double offset = 0)
        {
            Factors[name] = (scale, offset);
            return new ForgeTypeId(name);
        }

        public static ForgeTypeId General { get; } = Unit("autodesk.unit.unit:general", 1);
        public static ForgeTypeId Meters { get; } = Unit("autodesk.unit.unit:meters", 1 / Ft);
        public static ForgeTypeId Millimeters { get; } = Unit("autodesk.unit.unit:millimeters", 1 / (Ft * 1000));
        public static ForgeTypeId Celsius { get; } = Unit("autodesk.unit.unit:celsius", 1, 273.15);
        public static ForgeTypeId CubicMetersPerSecond { get; } = Unit("autodesk.unit.unit:cubicMetersPerSecond", 1 / (Ft * Ft * Ft));
        public static ForgeTypeId CubicMetersPerHour { get; } = Unit("autodesk.unit.unit:cubicMetersPerHour", 1 / (Ft * Ft * Ft) / 3600);
        public static ForgeTypeId MetersPerSecond { get; } = Unit("autodesk.unit.unit:metersPerSecond", 1 / Ft);
        public static ForgeTypeId Pascals { get; } = Unit("autodesk.unit.unit:pascals", Ft);
        public static ForgeTypeId PascalsPerMeter { get; } = Unit("autodesk.unit.unit:pascalsPerMeter", Ft * Ft);
        public static ForgeTypeId PascalSeconds { get; } = Unit("autodesk.unit.unit:pascalSeconds", Ft);
        public static ForgeTypeId Watts { get; } = Unit("autodesk.unit.unit:watts", 1 / (Ft * Ft));
        public static ForgeTypeId Kilowatts { get; } = Unit("autodesk.unit.unit:kilowatts", 1000 / (Ft * Ft));
        public static ForgeTypeId WattsPerSquareMeter { get; } = Unit("autodesk.unit.unit:wattsPerSquareMeter", 1);
        public static ForgeTypeId WattsPerMeterKelvin { get; } = Unit("autodesk.unit.unit:wattsPerMeterKelvin", 1 / Ft);
        public static ForgeTypeId Kilograms { get; } = Unit("autodesk.unit.unit:kilograms", 1);
        public static ForgeTypeId KilogramsPerCubicMeter { get; } = Unit("autodesk.unit.unit:kilogramsPerCubicMeter", Ft * Ft * Ft);
        public static ForgeTypeId LitersPerSecondSquareMeter { get; } = Unit("autodesk.unit.unit:litersPerSecondSquareMeter", 0.001 / Ft);
        public static ForgeTypeId Volts { get; } = Unit("autodesk.unit.unit:volts", 1 / (Ft * Ft));
        public static ForgeTypeId DegreesMinutes { get; } = Unit("autodesk.unit.unit:degreesMinutes", Math.PI / 180);
    }

    public static class UnitUtils
    {
        static (double Scale, double Offset) Factor(ForgeTypeId unit) =>
            unit != null && UnitTypeId.Factors.TryGetValue(unit.TypeId, out var f)
                ? f
                : throw new ArgumentException("Unknown unit: " + unit);

        public static double ConvertToInternalUnits(double value, ForgeTypeId unit)
        {
            var f = Factor(unit);
            return value * f.Scale + f.Offset;
        }

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unit)
        {
            var f = Factor(unit);
            return (value - f.Offset) / f.Scale;
        }

        public static double Convert(double value, ForgeTypeId from, ForgeTypeId to) =>
            ConvertFromInternalUnits(ConvertToInternalUnits(value, from), to);
    }

    public static class GroupTypeId
    {
        public static ForgeTypeId Data { get; } = new ForgeTypeId("autodesk.parameter.group:data");
        public static ForgeTypeId IdentityData { get; } = new ForgeTypeId("autodesk.parameter.group:identityData");
        public static ForgeTypeId Mechanical { get; } = new ForgeTypeId("autodesk.parameter.group:mechanical");
        public static ForgeTypeId MechanicalLoads { get; } = new ForgeTypeId("autodesk.parameter.group:mechanicalLoads");
        public static ForgeTypeId AnalyticalModel { get; } = new ForgeTypeId("autodesk.parameter.group:analyticalModel");
    }
}
