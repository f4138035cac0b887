/*
 * Builds a calculation DTO for a two-connector pipe fitting (elbow, union or flange) from its
 * Revit connectors. GetFittingDto reads the connector set and gathers each connector's normal,
 * origin, dimensions and neighbour id into a ConnectorsData. It validates that data and passes it
 * to the builder chosen by fittingType. Flow directions follow from which end faces
 * previousEquipmentId, and context.Inverse swaps them. Processing also writes an open end's origin
 * into context.HydronicSystem.SourceLocationPoint, and failures throw KnownErrorException carrying
 * the fitting id.
 */
using Autodesk.Revit.DB;
using PrivoNo.DataModels;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.EngineeringSystems.ElementHandlers;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.EngineeringSystems.Helpers
{
    public static class HydronicFittingCreationHelper
    {
        /// <summary>
        /// A fitting with more than two connectors is rejected before processing. One with fewer
        /// than two passes processing but is caught by ValidateConnectorData through a null normal.
        /// </summary>
        public static BaseElementDto GetFittingDto( ElementHandlerContext context, bool useFixedSeria, int previousEquipmentId, int baseEquipmentId, PartType fittingType )
        {
            var fitting = context.CloudElement.FamilyInstance;
            var connectors = GetConnectors( fitting );

            if ( connectors.Size > 2 )
                throw new KnownErrorException( string.Format( KnownErrors.ElbowHasMoreThanTwoConnectors, fitting.Id.IntegerValue ), "" );
            ConnectorsData connectorData = ProcessConnectors( connectors, fitting, previousEquipmentId, baseEquipmentId, context );
            ValidateConnectorData( connectorData, fitting ); 

            switch ( fittingType )
            {
                case PartType.Elbow:
                    return CreateCircularBendDto( fitting, useFixedSeria, context, connectorData );
                case PartType.Union:
                    return CreateUnionDto( fitting, useFixedSeria, context, connectorData );
                case PartType.PipeFlange:
                    return CreateFlangeDto( fitting, useFixedSeria, context, connectorData );
            }
            // Any part type other than Elbow, Union or PipeFlange yields null.
            return null;
        }

        private static CircularBendDto CreateCircularBendDto( FamilyInstance fitting, bool useFixedSeria, ElementHandlerContext context, ConnectorsData connectorData )
        {
            var circularBend = new CircularBendDto
            {
                Id = fitting.Id.IntegerValue,
                UseFixedSeria = useFixedSeria,
                SystemId = context.System.Id.IntegerValue,
                Kms = GetFittingLocalResistanceCoefficient( fitting ),
            };

            // Both ends are emitted in connector enumeration order, each with its BasisZ normal,
            // neighbour id and flow direction.
            for ( int i = 0; i < 2; ++i )
            {
                circularBend.Ends.Add( new FittingEndDto
                {
                    X = connectorData.Normals[i].X,
                    Y = connectorData.Normals[i].Y,
                    Z = connectorData.Normals[i].Z,
                    ConnectedElementId = connectorData.ElementIDs[i],
                    FlowDirection = (int)connectorData.FlowDirections[i],
                    Dimensions = new DimensionsDto( connectorData.Dimensions[i] ),
                    FillOutputs = false
                } );
            }
            return circularBend;
        }

        private static FlangeDto CreateFlangeDto( FamilyInstance fitting, bool useFixedSeria, ElementHandlerContext context, ConnectorsData connectorData )
        {
            var (inputDimensions, outputDimensions, length) = GetFlangeDimensions(connectorData);
            return new FlangeDto
            {
                Id = fitting.Id.IntegerValue,
                UseFixedSeria = useFixedSeria,
                SystemId = context.System.Id.IntegerValue,
                Length = length,
                InputDimensions = new DimensionsDto( inputDimensions ),
                OutputDimensions = new DimensionsDto( outputDimensions )
            };
        }

        private static UnionFittingDto CreateUnionDto( FamilyInstance fitting, bool useFixedSeria, ElementHandlerContext context, ConnectorsData connectorData )
        {
            // A union keeps only the input side's dimensions and discards the output ones.
            var (inputDimensions, _, length) = GetFlangeDimensions(connectorData);

            return new UnionFittingDto
            {
                Id = fitting.Id.IntegerValue,
                UseFixedSeria = useFixedSeria,
                SystemId = context.System.Id.IntegerValue,
                Length = length,
                Dimensions = new DimensionsDto( inputDimensions ),
                Kms = GetFittingLocalResistanceCoefficient(fitting)
            };
        }

        private static (DimensionsStructure InputDim, DimensionsStructure OutputDim, double Length) GetFlangeDimensions( ConnectorsData connectorData )
        {
            // End 0 is the input only when the directions are FROM then TO; in every other pattern
            // end 1 is the input. The output line below mirrors this choice.
            var inputDim = ( connectorData.FlowDirections[0] == FlowDirection.FROM && connectorData.FlowDirections[1] == FlowDirection.TO )
                ? connectorData.Dimensions[0] : connectorData.Dimensions[1];
            
            var outputDim = ( connectorData.FlowDirections[0] == FlowDirection.FROM && connectorData.FlowDirections[1] == FlowDirection.TO )
                ? connectorData.Dimensions[1] : connectorData.Dimensions[0];
            
            // The length is the straight distance between the two connector origins.
            var length = connectorData.Origins[0].DistanceTo( connectorData.Origins[1] );
           
            return (inputDim, outputDim, length);
        }

        private static ConnectorSet GetConnectors( FamilyInstance fitting )
        {
            var mepModel = fitting.MEPModel;
            // A fitting without an MEP model or connector manager throws instead of being treated
            // as having no connectors.
            if ( mepModel?.ConnectorManager != null )
            {
                return mepModel.ConnectorManager.Connectors;
            }
            else
            {
                throw new KnownErrorException( "Fitting has no connectors", "" );
            }
        }

        private static ConnectorsData ProcessConnectors( ConnectorSet connectors, FamilyInstance fitting, int previousEquipmentId, int baseEquipmentId, ElementHandlerContext context )
        {
            // Oversized sets were rejected earlier, so the arrays hold exactly two slots, and a
            // one-connector fitting leaves slot 1 null.
            var data = new ConnectorsData( Math.Max( connectors.Size, 2 ) );
            int index = 0;

            foreach ( Connector connector in connectors )
            {
                Transform transform = connector.CoordinateSystem;
                data.Normals[index] = transform.BasisZ;
                data.Origins[index] = transform.Origin;
                data.Dimensions[index] = EngineeringSystemUtils.GetDimensionsOfConnector( connector, fitting.Id.IntegerValue );

                Connector connectedConnector = EngineeringSystemUtils.GetConnectedConnector( connector );
                // A connector counts as linked when it is connected and either no partner is found
                // or the partner's owner is not baseEquipmentId. Otherwise its slot keeps
                // Constants.ES_SOURCE_INDEX.
                if ( connector.IsConnected && ( connectedConnector == null || baseEquipmentId != connectedConnector.Owner.Id.IntegerValue ) )
                {
                    data.ElementIDs[index] = GetConnectedElementId( connector );
                }
                else
                {
                    // Each open end overwrites the source point, so with two open ends the last
                    // one wins before validation rejects the fitting.
                    context.HydronicSystem.SourceLocationPoint = connector.Origin;
                    ++data.UnconnectedCount;
                }
                ++index;
            }

            // The parent is found only after both slots are filled, because it compares ids across
            // both ends.
            int parentIndex = GetParentIndex( data.ElementIDs, previousEquipmentId, fitting );
            data.FlowDirections = CalculateFlowDirections( parentIndex, context.Inverse );
            return data;
        }

        private static int GetConnectedElementId( Connector connector )
        {
            // Returns the owner of the first End, Curve or Physical reference, or 1 if none
            // qualifies.
            foreach( Connector connRef in connector.AllRefs)
            {
                if( connRef is not null)
                {
                    if( connRef.ConnectorType == ConnectorType.End || connRef.ConnectorType == ConnectorType.Curve || connRef.ConnectorType == ConnectorType.Physical )
                    {
                        return connRef.Owner.Id.IntegerValue;
                    }
                }
            }
            return 1;
        }

        private static void ValidateConnectorData( ConnectorsData data, FamilyInstance fitting )
        {
            // At most one end may be open or attached to the base equipment.
            if ( data.UnconnectedCount > 1 )
                throw new KnownErrorException( string.Format( KnownErrors.ElbowHasBeenWrongConnected, fitting.Id.IntegerValue ), "" );
            if ( data.Normals[0] == null || data.Normals[1] == null )
                throw new KnownErrorException( string.Format( KnownErrors.ElbowHasLessThanTwoConnectors, fitting.Id.IntegerValue ), "" );
        }

        private static int GetParentIndex( int[] elementIds, int previousEquipmentId, FamilyInstance fitting )
        {
            // Index 1 is tested first, so if both ends match, end 1 becomes the parent. Open ends
            // hold Constants.ES_SOURCE_INDEX, so passing that value selects the open end. An id
            // matching neither end throws.
            if ( elementIds[1] == previousEquipmentId )
                return 1;
            if ( elementIds[0] == previousEquipmentId )
                return 0;
            throw new KnownErrorException( string.Format( KnownErrors.ElbowHasWrongConnectionsNoExplanation, fitting.Id.IntegerValue ), "" );
        }

        private static FlowDirection[] CalculateFlowDirections( int parentIndex, bool isInverse )
        {
            // The parent end gets FROM and the other end TO, and isInverse swaps them.
            // (parentIndex + 1) % 2 picks the opposite end, so parent 1 gives 0.
            var directions = new FlowDirection[2];
            if ( !isInverse )
            {
                directions[parentIndex] = FlowDirection.FROM;
                directions[ ( parentIndex + 1 ) % 2] = FlowDirection.TO;
            }
            else
            {
                directions[parentIndex] = FlowDirection.TO;
                directions[ ( parentIndex + 1 ) % 2] = FlowDirection.FROM;
            }
            return directions;
        }
        private static int GetFittingLocalResistanceCoefficient( Element fitting ) { return 1; }


        /// <summary>
        /// Holds per-connector data indexed by enumeration order. ElementIDs start as
        /// Constants.ES_SOURCE_INDEX so open ends keep that marker, and FlowDirections stays null
        /// until ProcessConnectors assigns it.
        /// </summary>
        private sealed class ConnectorsData
        {
            public XYZ[] Normals { get; set; }
            public XYZ[] Origins { get; set; }
            public DimensionsStructure[] Dimensions { get; set; }
            public int[] ElementIDs { get; set; }
            public int UnconnectedCount { get; set; }
            public FlowDirection[] FlowDirections { get; set; }

            public ConnectorsData( int size )
            {
                Normals = new XYZ[size];
                Origins = new XYZ[size];
                Dimensions = new DimensionsStructure[size];
                ElementIDs = Enumerable.Repeat( Constants.ES_SOURCE_INDEX, size ).ToArray();
                UnconnectedCount = 0;
            }
        }
    }
}
