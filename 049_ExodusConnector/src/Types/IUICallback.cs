/*
 * What a running operation asks of the user interface. It stands in the Exodus.Types namespace, where
 * its callers look for it, but in this assembly: its members take the engine's HelpProvider and
 * multimedia dialog, which Exodus.Types (023) cannot see.
 */
using Exodus.Connector;

namespace Exodus.Types
{
    public interface IUICallback
    {
        VirtualKey ShowMessageBox(Side side, UIString title, UIString message, ButtonInfo[] keys, HelpProvider helpProvider, bool beep = false);

        void ShowHelp(UIString title, HelpProvider helpProvider, bool beep);

        IMultimediaOperationDialog GetMMOperationDialog(Side side);
    }
}
