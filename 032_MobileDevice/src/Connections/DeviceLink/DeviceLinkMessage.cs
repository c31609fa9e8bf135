/*
 * DeviceLink message types; the DLMessage names are sent on the wire as they stand (Enum.GetName), the
 * backup messages from SendFile on under the wire names of 027's BackupProtocol table.
 */
namespace MobileDevice.Connections.DeviceLink
{
    public enum DeviceLinkMessage
    {
        DLMessageVersionExchange,
        DLMessageDeviceReady,
        DLMessageProcessMessage,
        DLMessageStatusResponse,
        SendFile,
        ProcessMessage,
        DownloadFiles,
        UploadFiles,
        GetFreeDiskSpace,
        ListFiles,
        CreateDirectory,
        MoveFiles,
        MoveFilesAlt,
        RemoveFiles,
        RemoveFilesAlt,
        CopyFiles,
        Disconnect,
    }

    public class DeviceLinkException : MobileDeviceException
    {
        public DeviceLinkException(string message) : base(message)
        {
        }
    }
}
