/*
 * Handles an event carrying equipment data: it closes the browser instance, then passes
 * data.data.result to an importer for the current UI application, and sends any exception to the
 * shared error handler.
 */
using PrivoNo.Library.Exceptions;
using PrivoNo.Settings;
using PrivoNo.Equipment;

namespace PrivoNo.CloudService.EventsHandlers
{
    internal class MultipleEquipmentImportEvent : IEvent
    {
        public void Handle(dynamic data)
        {
            Browser.Instance.Close();
            try
            {
                EquipmentImporter importer = new EquipmentImporter();
                importer.Import(RuntimeSettings.Current.UIApp, data.data.result);
            }
            catch (Exception error)
            {
                ErrorHandler.Instance.Handle(error);
            }
        }
    }
}
