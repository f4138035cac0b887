/*
 * Reacts to the browser reporting that it is ready by telling it to navigate.
 */
using PrivoNo.Interface;

namespace PrivoNo.CloudService.EventsHandlers
{
    internal class BrowserIsReadyEvent : IEvent
    {
        /// <inheritdoc/>
        public void Handle(dynamic data)
        {
            Browser.Instance.NavigateBrowser();
        }
    }
}
