/*
 * Finds a pipe's free end connector and reads its position, facing direction and radius. The
 * creator uses these to shape the joiner, and the placer uses them to position and connect it.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using PrivoNo.Utils;

namespace PrivoNo.Equipment.SystemsLinkerEquipment
{
    public static class PipeDataHelper
    {
        public static (XYZ ConnectorOrigin, XYZ ConnectorDirection, double ConnectorRadius) GetPipeOpenConnectorGeometry(Pipe pipe)
        {
            var connector = GetPipeOpenConnector(pipe);
            // The connector's local Z axis is the direction it faces.
            return (connector.Origin, connector.CoordinateSystem.BasisZ, connector.Radius);
        }

        public static Connector GetPipeOpenConnector(Pipe pipe)
        {
            // First throws if both ends are connected, and when both are free, whichever the
            // connector set yields first is taken.
            return pipe.ConnectorManager.Connectors.OfType<Connector>()
                .First(c => c.ConnectorType == ConnectorType.End && !c.IsConnected);
        }
    }
}
