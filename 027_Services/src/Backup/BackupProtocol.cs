/*
 * Common part of the backup protocols: a DeviceLink connection on the started backup service and
 * the message loop. RunProtocol receives DeviceLink messages, turns their wire names into
 * DeviceLinkMessage names and hands each to the protocol until it reports the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MobileDevice;
using MobileDevice.Connections.DeviceLink;
using Services.Interface;

namespace Services.Backup
{
    abstract class BackupProtocol : ExtractionServiceBase
    {
        private static readonly Dictionary<string, DeviceLinkMessage> WireNames = new Dictionary<string, DeviceLinkMessage>
        {
            {"DLSendFile", DeviceLinkMessage.SendFile},
            {"DLMessageProcessMessage", DeviceLinkMessage.ProcessMessage},
            {"DLMessageDownloadFiles", DeviceLinkMessage.DownloadFiles},
            {"DLMessageUploadFiles", DeviceLinkMessage.UploadFiles},
            {"DLMessageGetFreeDiskSpace", DeviceLinkMessage.GetFreeDiskSpace},
            {"DLContentsOfDirectory", DeviceLinkMessage.ListFiles},
            {"DLMessageCreateDirectory", DeviceLinkMessage.CreateDirectory},
            {"DLMessageMoveFiles", DeviceLinkMessage.MoveFiles},
            {"DLMessageMoveItems", DeviceLinkMessage.MoveFilesAlt},
            {"DLMessageRemoveFiles", DeviceLinkMessage.RemoveFiles},
            {"DLMessageRemoveItems", DeviceLinkMessage.RemoveFilesAlt},
            {"DLMessageCopyItem", DeviceLinkMessage.CopyFiles},
            {"DLMessageDisconnect", DeviceLinkMessage.Disconnect},
        };

        protected BackupProtocol(Device device, ServiceHandle service)
        {
            Device = device;
            ServiceHandle = service;
            Connection = new DeviceLinkConnection(service);
        }

        protected DeviceLinkConnection Connection { get; private set; }

        public void Init()
        {
            InitInternal();
        }

        public void Backup(IExtractionTarget target, CancellationToken ct)
        {
            BackupInternal(target, ct);
        }

        public void ChangePassword(string oldPassword, string newPassword, CancellationToken ct)
        {
            ChangePasswordInternal(oldPassword, newPassword, ct);
        }

        protected abstract void InitInternal();

        protected abstract void BackupInternal(IExtractionTarget target, CancellationToken ct);

        protected abstract void ChangePasswordInternal(string oldPassword, string newPassword, CancellationToken ct);

        /// <summary>
        /// Handles one message; false ends the protocol.
        /// </summary>
        protected abstract bool HandleMessageInternal(IExtractionTarget target, CancellationToken ct, object[] message, Dictionary<string, BackupEntry> entries);

        protected void RunProtocol(IExtractionTarget target, CancellationToken ct)
        {
            var entries = new Dictionary<string, BackupEntry>();
            var running = true;
            while (running)
            {
                ct.ThrowIfCancellationRequested();

                var message = Connection.Receive() as object[];
                if (message == null || message.Length == 0 || !(message[0] is string))
                {
                    throw new ServiceException("Received an invalid message");
                }

                DeviceLinkMessage type;
                if (WireNames.TryGetValue((string)message[0], out type))
                {
                    message[0] = DeviceLinkConnection.GetMessageValue(type);
                }
                running = HandleMessageInternal(target, ct, message, entries);
            }
        }

        /// <summary>
        /// The name that the table above gives a message on the wire.
        /// </summary>
        protected static string GetWireName(DeviceLinkMessage type)
        {
            return WireNames.First(pair => pair.Value == type).Key;
        }

        /// <summary>
        /// Sizes arrive as whatever integer or real type the plist held.
        /// </summary>
        protected static long GetSize(object value)
        {
            return Convert.ToInt64(value);
        }
    }

    class BackupEntry
    {
        public enum EntryType
        {
            File,
            Folder,
        }

        public string DevicePath { get; set; }
        public string LocalPath { get; set; }
        public long Size { get; set; }
        public bool Deleted { get; set; }
        public EntryType Type { get; set; }
    }
}
