using System;
using MobileDevice;
using Services.Interface;

namespace Services
{
    public abstract class ExtractionServiceBase : ServiceBase, IExtractionService
    {
        public event EventHandler<ExtractionProgressEventArgs> ExtractionProgressUpdate;

        public void Extract(IExtractionTarget target, IExtractionParameters @params, CancellationToken ct)
        {
            try
            {
                LogInfo("Starting extraction");
                UpdateExtractionProgress(0);
                ExtractionProgress = 0;
                ExtractInternal(target, @params, ct);
                LogInfo("Finished");
                UpdateExtractionProgress(100);
            }
            catch (MobileDeviceException e)
            {
                LogError(e);
                throw new ServiceException("Internal device error", e);
            }
            catch (OperationCanceledException)
            {
                LogInfo("Stopped");
                throw;
            }
        }

        protected virtual void ExtractInternal(IExtractionTarget target, IExtractionParameters @params, CancellationToken ct)
        { }

        protected void UpdateExtractionProgress(double progress)
        {
            if (progress > ExtractionProgress)
            {
                ExtractionProgress = progress;
                if (ExtractionProgressUpdate != null)
                {
                    ExtractionProgressUpdate(this, new ExtractionProgressEventArgs(progress));
                }
            }
        }

        public double ExtractionProgress { get; protected set; }
    }
}
