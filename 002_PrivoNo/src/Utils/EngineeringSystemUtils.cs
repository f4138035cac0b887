/*
 * Reads connection and section data from Revit MEP elements: which connector of an element meets a
 * given neighbouring element, whether a section is round or rectangular, connector sizes in
 * metres, and a material's thermal conductivity. GetConnectorToElement calls GetConnectedConnector
 * on each connector it tests. Shape and connector problems raise KnownErrorException, while the
 * conductivity lookup never throws and falls back to a default.
 */
using Autodesk.Revit.DB;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;
using PrivoNo.Settings;

namespace PrivoNo.Utils
{
	internal class EngineeringSystemUtils
	{
		public static Connector GetConnectedConnector(Connector connector)
		{
			Connector result = null;
			// Returns the first reference whose connector type is End, Curve or Physical and whose
			// owner is a different element; references on the same element are passed over, and
			// null means none qualifies.
			foreach (Connector allRef in connector.AllRefs)
			{
				if (!allRef.ConnectorType.Equals(ConnectorType.End) && !allRef.ConnectorType.Equals(ConnectorType.Curve) && !allRef.ConnectorType.Equals(ConnectorType.Physical))
				{
					continue;
				}
				if (!allRef.Owner.Id.IntegerValue.Equals(connector.Owner.Id.IntegerValue))
				{
					result = allRef;
					break;
				}
			}
			return result;
		}

		public static Connector GetConnectorToElement(ConnectorSet Connectors, int elementToFindID)
		{
			foreach (Connector connector in Connectors)
			{
				Connector connectedConnector = GetConnectedConnector(connector);
				if (connectedConnector != null && connectedConnector.Owner != null)
				{
					// The connector from this side of the set is returned, not its partner, so the
					// caller gets the connector that faces elementToFindID; null if no connector
					// in the set reaches it.
					if (connectedConnector.Owner.Id.IntegerValue == elementToFindID)
					{
						return connector;
					}
				}
			}
			return null;
		}

		public static DimensionsType GetDimensionsType(Element element)
		{
			// The diameter parameter is tested first, so an element carrying both diameter and
			// width is treated as round.
			if (element.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
			{
				return DimensionsType.ROUND;
			}
			if (element.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM) != null)
			{
				return DimensionsType.RECTANGULAR;
			}
			throw new KnownErrorException(string.Format(KnownErrors.CannotSpecifyShapeOfSectionOfElement, element.Id.IntegerValue));
		}

		public static DimensionsStructure GetDimensionsOfConnector(Connector con, int elementID)
		{
			switch (con.Shape)
			{
			case ConnectorProfileType.Round:
				// Revit keeps lengths in feet internally, so a radius of 0.25 gives a diameter of
				// 0.5 ft, which is passed on as 0.1524 m.
				return new RoundDimensionsStructure(UnitUtils.ConvertFromInternalUnits(con.Radius * 2.0, UnitTypeId.Meters), UnitUtils.ConvertFromInternalUnits(con.Radius * 2.0, UnitTypeId.Meters), 0.0);
			case ConnectorProfileType.Rectangular:
				return new RectangularDimensionsStructure(UnitUtils.ConvertFromInternalUnits(con.Width, UnitTypeId.Meters), UnitUtils.ConvertFromInternalUnits(con.Width, UnitTypeId.Meters), UnitUtils.ConvertFromInternalUnits(con.Height, UnitTypeId.Meters), UnitUtils.ConvertFromInternalUnits(con.Height, UnitTypeId.Meters));
			default:
				throw new KnownErrorException(string.Format(KnownErrors.ResourceManager.GetString("ElementHasNotSupportedConnectorShape"), elementID), "");
			}
		}

		public static double GetMaterialThermalConductivity(Material material)
		{
			double result;
			try
			{
				if (material == null)
				{
					throw new KnownErrorException("No material found.", "");
				}
				// The asset is resolved in the material's own document.
				PropertySetElement propertySetElement = material.Document.GetElement(material.ThermalAssetId) as PropertySetElement;
				if (propertySetElement == null)
				{
					throw new KnownErrorException("No thermal asset given for material.", "");
				}
				result = UnitUtils.ConvertFromInternalUnits(propertySetElement.GetThermalAsset().ThermalConductivity, UnitTypeId.WattsPerMeterKelvin);
				if (result < Constants.EPS)
				{
					throw new KnownErrorException("Insulation thermal counductivity is not set.", "");
				}
			}
			catch
			{
				// Every failure in the try lands here, including the three KnownErrorExceptions
				// thrown above, so callers get the default value instead of an exception and never
				// see those messages.
				result = Constants.ES_DEFAULT_INSULATION_THERMAL_CONDUCTIVITY;
			}
			return result;
		}
	}
}
