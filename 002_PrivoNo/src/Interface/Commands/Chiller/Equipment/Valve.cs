/*
 * Opens the service window on the portal page filtered by type=hvalve. It edits and returns the
 * URL that ServiceWindowCommand passes in.
 */
namespace PrivoNo.Interface.Commands.Chiller.Equipment
{
    using Autodesk.Revit.Attributes;
    using Forms;
    using global::PrivoNo.Utils;

    [Transaction(TransactionMode.Manual)]
    public class Valve : ServiceWindowCommand
    {
        protected override URL URL(URL URL)
        {
            URL.Path = "portal";
            URL.AddQuery("type", "hvalve");
            return URL;
        }
    }
}
