/*
 * Chooses a handler for an element and runs it. Handlers are tried in registration order, the
 * first whose CanHandle returns true handles the element, and when none accepts, the
 * unknown-element handler is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public class ElementHandlerFactory
    {
        private readonly List<IElementHandler> _handlers;
        private readonly UnknownElementHandler _fallbackHandler;

        public ElementHandlerFactory()
        {
            _handlers = new List<IElementHandler>();
            _fallbackHandler = new UnknownElementHandler();

           // Order decides which handler wins, so AccessoryWithMultipleSystemConnections,
           // registered last, sees only elements none of the others claimed.
           _handlers.Add(new PipeHandler());
           _handlers.Add(new FlexPipeHandler());
           _handlers.Add(new TerminalHandler());
           _handlers.Add(new ValveHandler());
           _handlers.Add(new FittingHandler());

           _handlers.Add(new TerminalAccessoryHandler());
           _handlers.Add(new UnknownSimpleAccessoryHandler());
           _handlers.Add(new HeatingCollectorHandler());
           _handlers.Add(new AccessoryWithMultipleSystemConnections());
        }

        public ElementHandlerResult HandleElement(ElementHandlerContext context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            
            var handler = GetHandler(context);
            return handler.Handle(context);
        }

        private IElementHandler GetHandler(ElementHandlerContext context)
        {
            if (context.CloudElement == null) throw new ArgumentNullException(nameof(context));
            
            // Evaluation stops at the first acceptance; handlers after it are not asked.
            var handler = _handlers.FirstOrDefault(h => h.CanHandle(context));
            return handler ?? _fallbackHandler;
        }
    }
}
