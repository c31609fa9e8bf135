using Exodus.DiagnosticsClient.DiagnosticsService;
using System;
using System.Collections.Generic;

namespace Exodus.Core.States.Diagnostics
{
    /// <summary>
    /// Provides a way to either ignore an action
    /// </summary>
    public interface IActionExecutor
    {
        /// <summary>
        /// Determines whether an action or an action sequence can be executed by this executor.
        /// </summary>
        /// <param name="actions">The diagnostic actions sequence.</param>
        /// <returns>A flag indicating whether the action or the action sequence can be executed by this action.</returns>
        Boolean CanExecute(IList<AtomicAction> actions);

        /// <summary>
        /// Executes the given diagnostic action/actions.
        /// </summary>
        /// <param name="actions">The diagnostic action/actions to execute.</param>
        /// <returns>The execution result</returns>
        BPNodeResultStatusEnum Execute(IList<Tuple<AtomicAction, AtomicActionResult>> actions);
    }
}
