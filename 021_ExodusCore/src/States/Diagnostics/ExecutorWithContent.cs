using System;
using System.Collections.Generic;
using Exodus.Core.Helpers;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;
using log4net;
using System.Linq;

namespace Exodus.Core.States.Diagnostics
{
    /// <summary>
    /// Non-generic base that carries the two exception types thrown by the generic content
    /// executors.
    /// </summary>
    public abstract class ExecutorWithContent : SingleActionExecutor
    {
        protected ExecutorWithContent(long opCode) : base(opCode) { }

        public class MissingOrInvalidContentIdException : Exception { }

        public class MaintenanceFileMissingException : Exception { }
    }

    
    /// <summary>
    /// Sends a single action to the diagnostics phone with the local path of a content-pack file
    /// attached. Subclasses supply the file dictionary and the path conversion. Execute resolves
    /// the content id, looks it up and verifies the file. It then stores the path, runs the action
    /// through the phone manager and copies the phone's results back by correlation id.
    /// </summary>
    public abstract class ExecutorWithContent<T> : ExecutorWithContent where T : ContentPackFile
    {
        
        private static readonly ILog mLog = LogManager.GetLogger(typeof(ExecutorWithContent));
        /// <summary>
        /// Parameter key under which the resolved file path is handed to the phone.
        /// </summary>
        private const int MAGIC_NUMBER = 100000;
        private readonly IDiagnosticsPhoneManager _diagnosticsPhoneManager;
        private readonly int _contentParamKey;
        /// <summary>
        /// Turns the located file into the path string sent to the phone; the result may be a
        /// folder rather than the file itself.
        /// </summary>
        protected abstract string GetContentFilePath(T contentFile);
        protected abstract Dictionary<string, T> GetStorage();

        protected ExecutorWithContent(IDiagnosticsPhoneManager diagnosticsPhoneManager, long opCode, int contentParamKey) : base(opCode)
        {
            _diagnosticsPhoneManager = diagnosticsPhoneManager;
            _contentParamKey = contentParamKey;
        }

        public override BPNodeResultStatusEnum Execute(IList<Tuple<AtomicAction, AtomicActionResult>> actions)
        {
            var action = actions[0].Item1;

            // Maintenance files are loaded before the storage dictionary is read. Any failure in
            // the id extraction, lookup or verification on the next line throws before anything
            // reaches the phone.
            ContentPackHelper.LoadMaintenanceFiles();
            string filePath = GetContentFilePath(GetFile(GetStorage(), ExtractContentId(action)));

            // An existing path under this key is kept. Re-running the same action, for example
            // through ExecutorWithRetry, therefore does not call Add on an existing key.
            if (!action.Operation.Parameters.ContainsKey(MAGIC_NUMBER))
            {
                action.Operation.Parameters.Add(MAGIC_NUMBER, filePath);
            }

            var acr = new List<AtomicActionResult>();
            // Only the first action is sent, and the manager fills acr. With no phone initialized
            // this returns Error and acr stays empty.
            var statusResult = _diagnosticsPhoneManager.Execute(new List<AtomicAction> { action }, acr);

            var correlatedResults = actions.Select(t => t.Item2);
            // ToDictionary throws if the phone returns two results with the same correlation id.
            var correlatedResultsDict = acr.ToDictionary(r => r.CorrelationId);

            // Results whose correlation id the phone did not return keep their previous status and
            // values.
            foreach (var r in correlatedResults)
            {
                Guid id = r.CorrelationId;
                if (correlatedResultsDict.ContainsKey(id))
                {
                    AtomicActionResult cr = correlatedResultsDict[id];
                    r.OperationResult = cr.OperationResult;
                    r.Status = cr.Status;
                    r.LogicalFailure = cr.LogicalFailure;
                }
            }
            return statusResult;
        }

        private string ExtractContentId(AtomicAction action)
        {
            try
            {
                // Any failure, whether no parameter with the key or more than one match, is
                // replaced by MissingOrInvalidContentIdException, and the original exception is
                // dropped.
                return action.Operation.Parameters.Single(p => p.Key == _contentParamKey).Value;
            }
            catch (Exception)
            {
                throw new MissingOrInvalidContentIdException();
            }
        }

        /// <summary>
        /// Logs every dictionary entry at debug level. It throws MaintenanceFileMissingException
        /// both when the id is not a key and when the file fails the availability check.
        /// </summary>
        private static T GetFile(IDictionary<string, T> dictionary, string id)
        {
            foreach (var val in dictionary)
            {
                mLog.DebugFormat("{0}:{1}",val.Key,val.Value);
            }

            if (!dictionary.ContainsKey(id))
            {
                mLog.ErrorFormat("Could not find content for id {0}", id);
                throw new MaintenanceFileMissingException();
            }

            var result = dictionary[id];

            if (!ContentPackHelper.VerifyMaintanenceFileAvailability(result))
            {
                mLog.ErrorFormat("Could not verify content id {0}", id);
                throw new MaintenanceFileMissingException();
            }

            return result;
        }
    }
}
