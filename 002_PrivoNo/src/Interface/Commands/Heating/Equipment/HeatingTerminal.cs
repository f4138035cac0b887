/*
 * Opens the service window on the portal page filtered by type=radiator, editing the URL
 * ServiceWindowCommand passes in.
 */
namespace PrivoNo.Interface.Commands.Heating.Equipment
{
    using Autodesk.Revit.Attributes;
    using global::PrivoNo.Utils;

    [Transaction(TransactionMode.Manual)]
    public class HeatingTerminal : ServiceWindowCommand
    {
        protected override URL URL(URL URL)
        {
            URL.Path = "portal";
            URL.AddQuery("type", "radiator");
            return URL;
        }
    }
}
