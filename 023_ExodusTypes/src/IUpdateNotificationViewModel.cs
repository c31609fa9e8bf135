/*
 * Exposes the update message, the download and server-query actions, and an event raised when
 * newer-version availability changes.
 */
using System;
namespace Exodus.Types
{
    public interface IUpdateNotificationViewModel
    {
        string NewerVersionMessage {get;}
        void ShowDownloadDialog();
        void QueryServerForUpdateData();
        event Action<bool> NewerVersionAvailabilityChanged;
    }
}
