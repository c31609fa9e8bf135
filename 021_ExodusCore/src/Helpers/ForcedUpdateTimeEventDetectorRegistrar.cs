using System;
using Exodus.Core.IdleTimeDetection;
using log4net;
using Microsoft.Practices.Unity;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Starts and stops the idle time detector that the application registered for forced updates;
    /// it is stopped while an update downloads or diagnostics run.
    /// </summary>
    public class ForcedUpdateTimeEventDetectorRegistrar
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ForcedUpdateTimeEventDetectorRegistrar));

        private static readonly ForcedUpdateTimeEventDetectorRegistrar _instance = new ForcedUpdateTimeEventDetectorRegistrar();

        private ForcedUpdateTimeEventDetectorRegistrar()
        {
        }

        public static ForcedUpdateTimeEventDetectorRegistrar Instance
        {
            get { return _instance; }
        }

        public void Start()
        {
            IIdleTimeDetector detector = GetDetector();
            if (detector != null)
            {
                detector.Start();
            }
        }

        public void Stop()
        {
            IIdleTimeDetector detector = GetDetector();
            if (detector != null)
            {
                detector.Stop();
            }
        }

        private static IIdleTimeDetector GetDetector()
        {
            try
            {
                return Unity.Instance.Resolve<IIdleTimeDetectorProvider>().IdleTimeDetector;
            }
            catch (Exception ex)
            {
                _log.DebugFormat("No idle time detector registered: {0}", ex.Message);
                return null;
            }
        }
    }
}
