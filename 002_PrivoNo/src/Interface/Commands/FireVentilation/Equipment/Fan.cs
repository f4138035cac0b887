/*
 * Opens the service window on the portal page filtered by type=fan. It edits and returns the URL
 * that ServiceWindowCommand passes in.
 */
namespace PrivoNo.Interface.Commands.FireVentilation.Equipment
{
    using Autodesk.Revit.Attributes;
    using Forms;
    using global::PrivoNo.Utils;

    [Transaction(TransactionMode.Manual)]
    public class Fan : ServiceWindowCommand
    {
        protected override URL URL(URL URL)
        {
            URL.Path = "portal";
            URL.AddQuery("type", "fan");
            return URL;
        }
    }
}
