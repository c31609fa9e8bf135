/*
 * What the device selection pages ask of an automatic detection UI (see AutoDetectGuiProviderFactory):
 * follow the page's connection to its state, start reacting to detection once the list is shown,
 * and prompt the user to connect a phone.
 */
namespace Exodus.UMETouch.Helpers.AutoDetectGuiProvider
{
    public interface IAutoDetectGuiProvider
    {
        void ConnectToState();

        void DisconnectFromState();

        void StartHandlingEvents();

        void ShowUIPrompt();
    }
}
