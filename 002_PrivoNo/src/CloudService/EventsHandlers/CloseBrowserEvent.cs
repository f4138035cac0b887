/*
 * Closes the shared browser instance when the cloud side asks for it.
 */
using PrivoNo.Interface;

namespace PrivoNo.CloudService.EventsHandlers
{
    internal class CloseBrowserEvent : IEvent
    {
        /// <inheritdoc/>
        public void Handle(dynamic data)
        {
            Browser.Instance.Close();
        }
    }
}
