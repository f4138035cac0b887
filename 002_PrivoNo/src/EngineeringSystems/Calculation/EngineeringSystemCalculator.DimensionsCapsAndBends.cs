/*
 * Turns dimension structures into JSON objects whose numbers are stored as en-US strings, and
 * appends cap and circular-bend records to the shared JSON document. Cap records embed that
 * dimension object. Both add methods leave the ID they just added in LastCreatedElementId.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrivoNo.Resources;

namespace PrivoNo.EngineeringSystems.Calculation;

public partial class EngineeringSystemCalculator
{
    /// <summary>
    /// Each constraint becomes an extra key on the base dimension object, so a key such as width or
    /// d_nominal replaces that dimension's value.
    /// </summary>
    public object GetDimensionsStructure(DimensionsStructure Dimensions, Dictionary<string, DoubleConstraint> Constraints)
    {
        dynamic result = GetDimensionsStructure(Dimensions);

        // The en-US culture keeps a dot as the decimal separator, so 2.5 is written as "2.5"
        // whatever the current culture is.
        foreach (var constraint in Constraints) result[constraint.Key] = Convert.ToString(constraint.Value.ConstraintValue, CultureInfo.GetCultureInfo("en-US"));

        return result;
    }

    public object GetDimensionsStructure(DimensionsStructure Dimensions)
    {
        if (Dimensions is RectangularDimensionsStructure)
        {
            dynamic d = new JObject();
            d.width = Convert.ToString((Dimensions as RectangularDimensionsStructure).Width, CultureInfo.GetCultureInfo("en-US"));
            d.height = Convert.ToString((Dimensions as RectangularDimensionsStructure).Height, CultureInfo.GetCultureInfo("en-US"));
            return d;
        }

        if (Dimensions is RoundDimensionsStructure)
        {
            dynamic d = new JObject();
            d.d_nominal = Convert.ToString((Dimensions as RoundDimensionsStructure).DiameterNominal, CultureInfo.GetCultureInfo("en-US"));
            d.d_internal = Convert.ToString((Dimensions as RoundDimensionsStructure).DiameterInternal, CultureInfo.GetCultureInfo("en-US"));
            d.d_external = Convert.ToString((Dimensions as RoundDimensionsStructure).DiameterExternal, CultureInfo.GetCultureInfo("en-US"));
            return d;
        }

        // Only rectangular and round structures are handled, so any other subtype, and also null,
        // reaches this throw.
        throw new Exception(UnknownErrors.UnsupportedTypeOfDimensionsStructure);
    }

    public void AddCap(int ID, DimensionsStructure Dimensions, bool UseFixedSeria, int SystemID = 0, int OriginalId = 0)
    {
        dynamic cap = new JObject();

        cap.ID = Convert.ToString(ID, CultureInfo.GetCultureInfo("en-US"));
        cap.Dimensions = GetDimensionsStructure(Dimensions);
        cap.UseFixedSeria = UseFixedSeria;
        // A SystemID of zero means no system, and the key is left out.
        if (SystemID != 0) cap.SystemId = Convert.ToString(SystemID, CultureInfo.GetCultureInfo("en-US"));
        // This key is written only for a negative ID with a nonzero OriginalId; for example, ID -3
        // with OriginalId 12 gives OriginalID "12".
        if (ID < 0 && OriginalId != 0) cap.OriginalID = Convert.ToString(OriginalId, CultureInfo.GetCultureInfo("en-US"));

        JSON.Caps.Add(cap);

        LastCreatedElementId = ID;
    }

    public void AddCircularBend(int ID, double RadiusCurvature, double Angle)
    {
        dynamic circularbend = new JObject();

        circularbend.ID = Convert.ToString(ID, CultureInfo.GetCultureInfo("en-US"));
        circularbend.RadiusCurvature = Convert.ToString(RadiusCurvature, CultureInfo.GetCultureInfo("en-US"));
        circularbend.Angle = Convert.ToString(Angle, CultureInfo.GetCultureInfo("en-US"));

        JSON.CircularBends.Add(circularbend);

        // Each add overwrites this, so it holds only the most recent element's ID.
        LastCreatedElementId = ID;
    }
}
