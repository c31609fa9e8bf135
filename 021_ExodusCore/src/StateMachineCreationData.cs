/*
 * Bundles the core settings and the async service passed to state machine creation; both fields
 * are set once, in the constructor.
 */
using Exodus.Core;
using Exodus.Core.Properties;
using Exodus.Core.TaskUtils;

namespace Exodus.Core
{
    public class StateMachineCreationData
    {
        public readonly Settings CoreSettings;
        public readonly IAsyncService AsyncService;

        public StateMachineCreationData(Settings coreSettings, IAsyncService asyncService)
        {
            CoreSettings = coreSettings;
            AsyncService = asyncService;
        }
    }
}
