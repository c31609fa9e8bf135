using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.Core.States.Diagnostics
{
    /// <summary>
    /// Runs a wrapped executor and then passes one result status to a callback before returning the
    /// wrapped result unchanged. If the wrapped Execute throws, the callback is not invoked.
    /// </summary>
    public class PostActionExecutor : IActionExecutor
    {
        readonly IActionExecutor _executor;
        private int _param;
        private readonly Action<ResultStatusEnum> _postAction;

        public PostActionExecutor(IActionExecutor executor, int param, Action<ResultStatusEnum>postAction)
        {
            _executor = executor;
            _param = param;
            _postAction = postAction;
        }

        #region IActionExecutor Members

        public bool CanExecute(IList<AtomicAction> actions)
        {
            return _executor.CanExecute(actions);
        }

        public BPNodeResultStatusEnum Execute(IList<Tuple<AtomicAction, AtomicActionResult>> actions)
        {
            var result = _executor.Execute(actions);
            // Scans actions in order, so with two actions that both carry the key, the first
            // action's parameter is used. If none carries it, the callback receives Info.
            var resultParams = from a in actions from r in a.Item2.OperationResult.Parameters where r.Key == _param select r;
            _postAction(resultParams.Any() ? resultParams.First().Value.ResultStatus : ResultStatusEnum.Info);
            return result;
        }
        #endregion
    }
}
