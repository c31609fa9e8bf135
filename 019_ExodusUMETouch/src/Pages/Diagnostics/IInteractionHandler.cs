/*
 * Shows one kind of diagnostics interaction to the user: CanHandle tells whether the interaction is
 * of that kind, Handle shows it in the parent control, hands the user's answer to setResult and
 * ends with the interaction's status through onFinished.
 */
using System;
using System.Windows.Forms;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.UMETouch.Pages.Diagnostics
{
    public interface IInteractionHandler
    {
        bool CanHandle(InteractionBase interaction);

        void Handle(InteractionBase interaction, Action<InteractionResultBase> setResult, Control parent, Action<InteractionStatus> onFinished);
    }
}
