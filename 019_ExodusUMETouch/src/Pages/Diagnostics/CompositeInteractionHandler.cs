/*
 * Routes each interaction to the first inner handler that accepts it, so handler order decides
 * which one runs when several accept the same type. The handlers sequence is kept as given and
 * enumerated again on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.DiagnosticsClient.DiagnosticsService;
using System.Windows.Forms;

namespace Exodus.UMETouch.Pages.Diagnostics
{
    public class CompositeInteractionHandler : IInteractionHandler
    {
        private readonly IEnumerable<IInteractionHandler> _handlers;
        
        public CompositeInteractionHandler(IEnumerable<IInteractionHandler> handlers)
        {
            _handlers = handlers;
        }

        public CompositeInteractionHandler(params IInteractionHandler[] handlers)
            : this((IEnumerable<IInteractionHandler>)handlers)
        {
        }

        public bool CanHandle(InteractionBase interaction)
        {
            return _handlers.Any(h => h.CanHandle(interaction));
        }

        public void Handle(InteractionBase interaction, Action<InteractionResultBase> setResult, Control parent, Action<InteractionStatus> onFinished)
        {
            // First throws InvalidOperationException when no handler accepts the interaction;
            // callers can check CanHandle beforehand.
            var handler = _handlers.First(h => h.CanHandle(interaction));
            handler.Handle(interaction, setResult, parent, onFinished);
        }
    }
}
