/*
 * Opens the service window on the portal page filtered by type=valve. It edits and returns the URL
 * that ServiceWindowCommand passes in.
 */
namespace PrivoNo.Interface.Commands.FireVentilation.Equipment
{
    using Autodesk.Revit.Attributes;
    using Forms;
    using global::PrivoNo.Utils;

    [Transaction(TransactionMode.Manual)]
    public class Damper : ServiceWindowCommand
    {
        protected override URL URL(URL URL)
        {
            URL.Path = "portal";
            URL.AddQuery("type", "valve");
            return URL;
        }
    }
}
