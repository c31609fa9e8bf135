/*
 * DeviceLink message types; the names are sent on the wire as they stand (Enum.GetName).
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
