/*
 * Helpers for checking that a double is finite, for Revit unit conversion and for parsing and
 * formatting numbers and flags independently of culture. Each conversion checks DoubleHasValue
 * first and returns 0 or throws on NaN or infinity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PrivoNo.Utils;

using Autodesk.Revit.DB;
using PrivoNo.Resources;


public static class ScalarValueUtils
{
    /// <summary>
    /// False for NaN and both infinities, true for every other double, including 0.
    /// </summary>
    public static bool DoubleHasValue(double value)
    {
        return !(double.IsNaN(value) || double.IsInfinity(value));
    }

    public static double ConvertToInternalUnits(double value, ForgeTypeId forgeTypeId, bool throwException = false)
    {
        if (DoubleHasValue(value))
        {
            return UnitUtils.ConvertToInternalUnits(value, forgeTypeId);
        }
        if (throwException)
        {
            throw new ArgumentException(string.Format(UnknownErrors.InvalidParameterValue, value, forgeTypeId));
        }
        return 0;
    }

    public static double ConvertFromInternalUnits(this double value, ForgeTypeId forgeTypeId, bool throwException = false)
    {
        if (DoubleHasValue(value))
        {
            return UnitUtils.ConvertFromInternalUnits(value, forgeTypeId);
        }
        if (throwException)
        {
            throw new ArgumentException(string.Format(UnknownErrors.InvalidParameterValue, value, forgeTypeId));
        }
        return 0;
    }

    public static double ConvertToDouble(string value)
    {
        // An empty string gives 0, and a comma becomes a dot, so "1,5" parses as 1.5 in any
        // culture.
        return value == "" ? 0 : double.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);
    }

    public static string ConvertToString(this double value)
    {
        // ToString follows the current culture, so a comma separator is swapped for a dot, e.g.
        // 1.5 prints "1.5".
        return value.ToString().Replace(",", ".");
    }

    public static string ConvertToString(this List<string> List, string join = ", ")
    {
        return string.Join(join, List);
    }

    public static bool ConvertToBool(string value)
    {
        // Parses an integer first: "0" gives false, any other integer true, and non-numeric text
        // throws FormatException.
        return Convert.ToBoolean(Convert.ToInt32(value));
    }
}
