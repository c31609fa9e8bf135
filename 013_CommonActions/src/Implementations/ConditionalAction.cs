/*
 * Wraps one action behind a predicate that is checked at run time. When the predicate is false,
 * the action is skipped, logged and counted as success.
 */
using System;
using Common.Actions.Interfaces;

namespace Common.Actions.Implementations
{
    public class ConditionalAction : BuildAction
    {
        private readonly Func<bool> condition;
        private readonly IBuildAction action;

        public ConditionalAction(Func<bool> condition, IBuildAction action)
            : base(string.Format("Conditional [{0}]", action.Name))
        {
            this.condition = condition;
            this.action = action;
        }

        protected override bool RunImplementation()
        {
            // The predicate is called again on every run.
            if (!condition())
            {
                _log.Info(string.Format("Skipped {0}", action.Name));
                // A skip returns true, so an enclosing SerialActions carries on.
                return true;
            }

            return action.Run();
        }
    }
}
