/*
 * Base for commands that only open a service page: ExecuteCore stores the command data in _Revit,
 * lets the subclass shape the configured service URL, and opens it in the shared browser.
 */
namespace PrivoNo.Interface.Commands
{
    using CloudService;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Library.Exceptions;
    using Utils;
    using Library;
    using PrivoNo.Settings;

    [Transaction(TransactionMode.Manual)]
    public abstract class ServiceWindowCommand : PrivoNoExternalCommandBase
    {
        protected ExternalCommandData _Revit;
        protected abstract URL URL(URL URL);
    
        protected override Result ExecuteCore(ExternalCommandData revit, ref string message, ElementSet elements)
        {
            // This is set before URL is called so that subclasses can read the active document
            // from it.
            _Revit = revit;
            URL url = URL(RuntimeSettings.Current.ServiceURL);
            Browser.Instance.Open(url, null);
            return Result.Succeeded;
        }
    }
}
