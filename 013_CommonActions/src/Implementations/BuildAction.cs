/*
 * Base class for named build actions; each subclass supplies RunImplementation, which returns
 * success as a bool.
 */
using Common.Actions.Interfaces;
using log4net;

namespace Common.Actions.Implementations
{
    public abstract partial class BuildAction : HasName, IBuildAction
    {
        protected readonly ILog _log;

        protected abstract bool RunImplementation();

        protected BuildAction(string name)
            : base(name)
        {
            // The logger follows the runtime subclass.
            _log = LogManager.GetLogger(GetType());
        }
    }
}
