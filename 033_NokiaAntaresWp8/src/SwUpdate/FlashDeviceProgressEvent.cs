/*
 * Event carrying a flash progress percentage, with the cancellation token handed to the
 * ActionEvent base constructor.
 */
using System.Threading;

namespace Nokia.Antares.Wp8.SwUpdate
{
    public class FlashDeviceProgressEvent : ActionEvent
    {
        public FlashDeviceProgressEvent(int percentage, CancellationToken token) : base(token)
        {
            Percentage = percentage;
        }

        public int Percentage { get; private set; }
    }
}
