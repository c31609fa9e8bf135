using System;
using Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20;

namespace Nokia.Chi.Connectivity.JsonMessaging
{
    /// <summary>
    /// JSON-RPC 2.0 messaging over one connection.
    /// </summary>
    public interface IJsonMessaging
    {
        JsonRpcResponse SendAndReceive(JsonRpcRequest request, TimeSpan timeSpan);

        void Send(JsonRpcRequest request, TimeSpan timeSpan);

        string SendSynchronous(string strdata, TimeSpan timeSpan);

        string SendSynchronous(string strdata);

        JsonRpcResponse Wait(TimeSpan timeSpan);

        string WaitInd(TimeSpan timeSpan);
    }
}
