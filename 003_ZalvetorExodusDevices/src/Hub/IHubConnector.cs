/*
 * Declares disposable connect and disconnect operations that return nothing, so results arrive
 * only through the optional success and error callbacks.
 */
using System;

namespace Zalvetor.Exodus.Devices.Hub
{
    internal interface IHubConnector : IDisposable
    {
        void ConnectAsync(Action<object> onSuccess = null, Action<Exception> onError = null);
        void DisconnectAsync(Action<object> onSuccess = null, Action<Exception> onError = null);
    }
}
