/*
 * Pairs an event name with JSON parameters; Browser.NavigateBrowser nests both under "jsEvent".
 * When the constructor is given null parameters it stores an empty object, so the nested data is
 * {} rather than null.
 */
using Newtonsoft.Json.Linq;

namespace PrivoNo.CloudService
{
    internal class JavaScriptEvent
    {
        protected string _EventName;
        public string EventName
        {
            get { return _EventName; }
        }

        protected JObject _Parameters;
        public JObject Parameters
        {
            get { return _Parameters; }
        }

        public JavaScriptEvent(string eventName, JObject parameters = null)
        {
            _EventName = eventName;
            if (parameters == null)
            {
                parameters = new JObject();
            }
            _Parameters = parameters;
        }
    }
}
