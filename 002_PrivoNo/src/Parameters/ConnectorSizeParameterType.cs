/*
 * RADIUS is 1 and DIAMETER is 2. Zero has no name.
 */
namespace PrivoNo.Parameters
{
    enum ConnectorSizeParameterType
    {
        RADIUS = 1,
        DIAMETER = 2
    }
}
