/*
 * Only one member, IFC, whose value is 0.
 */
namespace PrivoNo.Utils
{
    public enum ExportType
    {
        IFC,
    }
}
