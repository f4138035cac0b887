/*
 * Converts doubles between Revit internal units and meters, millimeters, pascals, cubic meters per
 * second, watts and Celsius. Unit ids are held in object-typed properties and cast back to
 * ForgeTypeId inside the two core converters, which every To/From wrapper calls. A NaN or infinite
 * input yields 0, or an ArgumentException when throwException is true. The Scalar variants pass
 * through ScalarValueUtils instead, whose exception text comes from a resource string rather than
 * the inline message used here.
 */
namespace PrivoNo.Utils;

using System;
using Autodesk.Revit.DB;

public static class UnitConversionUtils
{
    /// <summary>
    /// Stored as object and cast to ForgeTypeId at use, so any other object passed as unitType
    /// fails that cast with InvalidCastException.
    /// </summary>
    private static object Meters => UnitTypeId.Meters;
    private static object Millimeters => UnitTypeId.Millimeters;
    public static object Pascals => UnitTypeId.Pascals;
    public static object CubicMetersPerSecond => UnitTypeId.CubicMetersPerSecond;
    public static object Watts => UnitTypeId.Watts;
    private static object Celsius => UnitTypeId.Celsius;

    /// <summary>
    /// The value is checked before the cast, so a NaN input returns 0 even when unitType is not a
    /// ForgeTypeId.
    /// </summary>
    public static double ConvertFromInternalUnits(double value, object unitType, bool throwException = false)
    {
        if (!ScalarValueUtils.DoubleHasValue(value))
        {
            if (throwException)
                throw new ArgumentException($"Invalid parameter value: {value} for unit type: {unitType}");
            return 0;
        }

        return UnitUtils.ConvertFromInternalUnits(value, (ForgeTypeId)unitType);
    }

    public static double ConvertToInternalUnits(double value, object unitType, bool throwException = false)
    {
        if (!ScalarValueUtils.DoubleHasValue(value))
        {
            if (throwException)
                throw new ArgumentException($"Invalid parameter value: {value} for unit type: {unitType}");
            return 0;
        }

        return UnitUtils.ConvertToInternalUnits(value, (ForgeTypeId)unitType);
    }

    /// <summary>
    /// Gives the same result as ConvertFromInternalUnits for finite input; only the exception
    /// message on invalid input differs.
    /// </summary>
    public static double ConvertScalarFromInternalUnits(double value, object unitType, bool throwException = false)
    {
        return ScalarValueUtils.ConvertFromInternalUnits(value, (ForgeTypeId)unitType, throwException);
    }

    public static double ConvertScalarToInternalUnits(double value, object unitType, bool throwException = false)
    {
        return ScalarValueUtils.ConvertToInternalUnits(value, (ForgeTypeId)unitType, throwException);
    }

    /// <summary>
    /// Internal length is feet, so ToMeters(1) returns 0.3048 and FromMeters(0.3048) returns 1.
    /// </summary>
    public static double ToMeters(double internalValue, bool throwException = false)
    {
        return ConvertFromInternalUnits(internalValue, Meters, throwException);
    }

    public static double FromMeters(double metersValue, bool throwException = false)
    {
        return ConvertToInternalUnits(metersValue, Meters, throwException);
    }

    /// <summary>
    /// ToMillimeters(1) returns 304.8 and FromMillimeters(304.8) returns 1.
    /// </summary>
    public static double ToMillimeters(double internalValue, bool throwException = false)
    {
        return ConvertFromInternalUnits(internalValue, Millimeters, throwException);
    }

    public static double FromMillimeters(double millimetersValue, bool throwException = false)
    {
        return ConvertToInternalUnits(millimetersValue, Millimeters, throwException);
    }

    public static double ToPascals(double internalValue, bool throwException = false)
    {
        return ConvertFromInternalUnits(internalValue, Pascals, throwException);
    }

    public static double FromPascals(double pascalsValue, bool throwException = false)
    {
        return ConvertToInternalUnits(pascalsValue, Pascals, throwException);
    }

    public static double ToCubicMetersPerSecond(double internalValue, bool throwException = false)
    {
        return ConvertFromInternalUnits(internalValue, CubicMetersPerSecond, throwException);
    }

    public static double FromCubicMetersPerSecond(double cubicMetersPerSecondValue, bool throwException = false)
    {
        return ConvertToInternalUnits(cubicMetersPerSecondValue, CubicMetersPerSecond, throwException);
    }

    public static double ToWatts(double internalValue, bool throwException = false)
    {
        return ConvertFromInternalUnits(internalValue, Watts, throwException);
    }

    public static double FromWatts(double wattsValue, bool throwException = false)
    {
        return ConvertToInternalUnits(wattsValue, Watts, throwException);
    }

    /// <summary>
    /// Extension method; internal temperature is kelvin, so 293.15.ToCelsius() returns 20.
    /// </summary>
    public static double ToCelsius(this double internalValue, bool isCube = false, bool throwException = false)
    {
        return ConvertFromInternalUnits(internalValue, Celsius, throwException);
    }

    /// <summary>
    /// FromCelsius(20) returns 293.15 in internal kelvin.
    /// </summary>
    public static double FromCelsius(double celsiusValue, bool throwException = false)
    {
        return ConvertToInternalUnits(celsiusValue, Celsius, throwException);
    }

    /// <summary>
    /// Matches ToMeters for finite input, but on invalid input with throwException set the message
    /// comes from the resource template.
    /// </summary>
    public static double ToMetersScalar(double internalValue, bool throwException = false)
    {
        return ConvertScalarFromInternalUnits(internalValue, Meters, throwException);
    }

    public static double FromMetersScalar(double metersValue, bool throwException = false)
    {
        return ConvertScalarToInternalUnits(metersValue, Meters, throwException);
    }
}
