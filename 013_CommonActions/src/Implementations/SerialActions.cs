/*
 * Runs child actions one after another in sequence order and stops at the first one that returns
 * false, logging it. Later children do not run, and an empty sequence succeeds.
 */
using System.Collections.Generic;
using Common.Actions.Interfaces;

namespace Common.Actions.Implementations
{
    public class SerialActions : CompositeAction
    {
        public SerialActions(string name, IEnumerable<IBuildAction> actions) : base(name, actions)
        {
        }

        protected override bool RunImplementation()
        {
            foreach (var action in _actions)
            {
                if (!action.Run())
                {
                    _log.ErrorFormat("{0} failed", action.Name);
                    return false;
                }
                    
            }
            return true;
        }
    }
}
