/*
 * Signatures for invoking a delegate, with or without arguments, that return an IAsyncResult.
 */
using System;

namespace Exodus.Core {
    public delegate IAsyncResult UiThreadInvokerDelegate( Delegate method );
    public delegate IAsyncResult UiThreadInvokerWithArgsDelegate( Delegate method, object[] args );
}
