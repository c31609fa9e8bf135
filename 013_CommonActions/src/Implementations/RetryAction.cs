/*
 * Runs a wrapped action for up to a fixed number of attempts and stops at the first success. A
 * false result or an exception counts as a failed attempt and is logged as a warning. Once all
 * attempts are used, an error is logged and false is returned.
 */
using System;
using Common.Actions.Interfaces;

namespace Common.Actions.Implementations
{
    public class RetryAction : BuildAction
    {
        private readonly uint _maxRetries;
        private readonly IBuildAction _action;

        public RetryAction(uint maxRetries, IBuildAction action)
            : base(string.Format("{0} with retries", action.Name))
        {
            _maxRetries = maxRetries;
            _action = action;
        }

        protected override bool RunImplementation()
        {
            var trial = 0;
            // Post-increment makes trial numbers start at 1. With maxRetries 3, trials 1, 2 and 3
            // run; with 0 the loop never runs.
            while (trial++ < _maxRetries)
            {
                try
                {
                    if (_action.Run())
                    {
                        return true;
                    }
                    _log.WarnFormat("{0}: trial {1} of {2} failed. Retrying... ",
                        _action.Name, trial, _maxRetries);

                }
                catch (Exception e)
                {

                    _log.WarnFormat("{0}: trial {1} of {2} failed with {3}. Retrying... ",
                        _action.Name, trial, _maxRetries, e);
                }

            }
            _log.ErrorFormat("{0} Max retries reached", _action.Name);
            return false;
        }
    }
}
