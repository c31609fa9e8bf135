/*
 * Base for actions built from child actions: it keeps the given sequence for subclasses, which
 * decide how to run it.
 */
using System.Collections.Generic;
using Common.Actions.Interfaces;

namespace Common.Actions.Implementations
{
    public abstract class CompositeAction : BuildAction
    {
        protected readonly IEnumerable<IBuildAction> _actions;

        protected CompositeAction(string name, IEnumerable<IBuildAction> actions)
            : base(name)
        {
            _actions = actions;
        }
    }
}
