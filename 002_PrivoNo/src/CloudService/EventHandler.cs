/*
 * Takes JSON messages from the service, looks up the handler class for their "event" name and
 * keeps one pending event under a lock. Application_OnIdling later creates the handler and runs it
 * with the message's "data" part. Only one event can be pending at a time: a second Handle call
 * before the idling callback replaces the first. Handle only records the event; the handler runs
 * on whichever thread calls Application_OnIdling.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PrivoNo.CloudService.EventsHandlers;

namespace PrivoNo.CloudService
{
    internal class EventHandler
    {
        private static EventHandler _Instance;
        public static EventHandler Instance
        {
            get
            {
                if(_Instance == null)
                {
                    _Instance = new EventHandler();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Maps each registered Events value to its handler type; every handler type must implement
        /// IEvent and have a parameterless constructor for Activator.CreateInstance.
        /// </summary>
        private Dictionary<Events, Type> _Events = new Dictionary<Events, Type>();

        private EventHandler()
        {
            _Events[Events.EVT_BROWSER_IS_READY] = typeof(BrowserIsReadyEvent);
            _Events[Events.EVT_ENGINEERING_SYSTEM_CALCULATION_RESULT] = typeof(EngineeringCalculationResultEvent);
            _Events[Events.EVT_FIRE_VENTILATION_SYSTEM_PARAMETERS_CALCULATION_RESULT] = typeof(FireVentilationSystemParametersCalculationResultEvent);
            _Events[Events.EVT_EQUIPMENT_IMPORT] = typeof(EquipmentImportEvent);
            _Events[Events.EVT_AHU_IMPORT] = typeof(AhuImportEvent);
            _Events[Events.EVT_CLOSE_BROWSER] = typeof(CloseBrowserEvent);
            _Events[Events.EVT_EQUIPMENT_MASS_IMPORT] = typeof(MultipleEquipmentImportEvent);
        }


        private bool _EventOccured;
        private Type _EventHandlerType;
        private dynamic _EventData;
        private readonly object _Lock = new object();
        /// <summary>
        /// Runs the pending handler on the idling callback. A new instance is created for each
        /// event, and the pending state is cleared before Handle runs, so an event that arrives
        /// meanwhile waits for the next idling.
        /// </summary>
        public void Application_OnIdling()
        {
            if (_EventOccured)
            {
                IEvent eventHandler;
                dynamic eventData;
                lock (_Lock)
                {
                    _EventOccured = false;
                    eventHandler = (IEvent)Activator.CreateInstance(_EventHandlerType);
                    eventData = _EventData;
                    _EventHandlerType = null;
                    _EventData = null;
                }
                // Handle runs outside the lock, so a long handler does not block new events from
                // being recorded.
                eventHandler.Handle(eventData);
            }
        }

        public void Handle(string JSON)
        {
            dynamic eventData = JObject.Parse(JSON);
            lock (_Lock)
            {
                // Enum.Parse is case-sensitive, so the name must match exactly. An unknown name
                // throws ArgumentException, and a parsed value with no entry in _Events throws
                // KeyNotFoundException; in both cases the pending state is left unchanged. For
                // example, {"event":"EVT_CLOSE_BROWSER","data":{}} selects CloseBrowserEvent with
                // an empty data object.
                _EventHandlerType = _Events[(Events)Enum.Parse(typeof(Events), (string)eventData["event"])];
                _EventData = eventData.data;
                _EventOccured = true;
            }
        }
    }
}
