using MobileDevice;
using Services.Interface;
using System.Collections.Generic;
using System.IO;
using System;

namespace Services.Backup
{
	class BackupProtocol1 : BackupProtocol
	{
		enum FileStatus
		{
			None,
			Chunk,
			LastChunk
		}

		int chunkNumber;
		int fileNumber;
		long totalSize;
		long extractedSize;
		IExtractionEntry currentEntry;
		MemoryStream manifest = new MemoryStream();

		public BackupProtocol1(MobileDevice.Device device, MobileDevice.ServiceHandle service)
			: base(device, service)
		{
		}

		protected override void InitInternal()
		{
			Connection.VersionExchange(300, 0);
		}

		protected override void BackupInternal(IExtractionTarget target, MobileDevice.CancellationToken ct)
		{
			chunkNumber = 0;
			fileNumber = 0;
			totalSize = 0;

			Connection.SendProcessMessage(null,
				new KeyValuePair<object, object>("BackupMessageTypeKey", "BackupMessageBackupRequest"),
				new KeyValuePair<object, object>("BackupProtocolVersion", "1.7"),
				new KeyValuePair<object, object>("BackupComputerBasePathKey", "/")
			);

			var reply = Connection.ReceiveProcessMessage();
			if (!reply.ContainsKey("BackupMessageTypeKey") || (string)reply["BackupMessageTypeKey"] != "BackupMessageBackupReplyOK")
				throw new ServiceException("Failed to start backup");

			Connection.SendProcessMessage(null,
				new KeyValuePair<object, object>("BackupMessageTypeKey", "BackupMessageBackupReplyOK"),
				new KeyValuePair<object, object>("BackupProtocolVersion", "1.7")
			);

			totalSize = 0;
			extractedSize = 0;
			fileNumber = 0;

			RunProtocol(target, ct);
			SaveManifest(target);
		}

		protected override void ChangePasswordInternal(string oldPassword, string newPassword, MobileDevice.CancellationToken ct)
		{
			throw new NotSupportedException("Changing the backup password is not supported by this protocol version");
		}

		protected override bool HandleMessageInternal(IExtractionTarget target, MobileDevice.CancellationToken ct, object[] message, Dictionary<string, BackupEntry> entries)
		{
			var cmd = MobileDevice.Connections.DeviceLink.DeviceLinkConnection.GetMessageType((string)message[0]);
			LogDebug("Received command: {0}", cmd);

			bool recurse = true;
			switch (cmd)
			{
				case MobileDevice.Connections.DeviceLink.DeviceLinkMessage.SendFile:
					HandleSendFile(target, (byte[])message[1], (Dictionary<object, object>)message[2], entries, ct);
					break;

				case MobileDevice.Connections.DeviceLink.DeviceLinkMessage.ProcessMessage:
					HandleProcessMessage((Dictionary<object, object>)message[1]);
					recurse = false;
					break;

				default:
					LogError("Received unknown command: {0}", cmd);
					recurse = false;
					break;
			}

			return recurse;
		}

		void HandleSendFile(IExtractionTarget target, byte[] data, Dictionary<object, object> @params, Dictionary<string, BackupEntry> entries, MobileDevice.CancellationToken ct)
		{
			if (@params.ContainsKey("BackupTotalSizeKey"))
			{
				totalSize = GetSize(@params["BackupTotalSizeKey"]);
				LogInfo("Backup total size: {0}", totalSize);
			}

			var status = (FileStatus)(int)@params["DLFileStatusKey"];

			bool isManifest = false;
			if (@params.ContainsKey("BackupManifestKey") && (bool)@params["BackupManifestKey"])
				isManifest = true;

			if (isManifest)
			{
				if (chunkNumber == 0)
					manifest = new MemoryStream();

				manifest.Write(data, 0, data.Length);
			}
			else
			{
				if (chunkNumber == 0 || currentEntry == null)
				{
					var srcPath = (string)@params["DLFileSource"];
					var dstPath = (string)@params["DLFileDest"];

					if (currentEntry != null)
					{
						LogWarning("Uncompleted hunk, moving to the next one");
						currentEntry.Dispose();
					}
					var metadata = new EntryMetadata();
					metadata.CreationTime = metadata.ModificationTime = metadata.LastAccessTime = DateTime.Now;

					LogInfo("Receiving file: {0} ({1} on device)", dstPath, srcPath);
					currentEntry = target.NewEntry(this.GetFileName(dstPath) + ".mddata", metadata);
				}

				currentEntry.Write(data, 0, data.Length);
				extractedSize += data.Length;

				double progress = (double)this.extractedSize / totalSize * 100;
				this.UpdateExtractionProgress(progress);
			}

			chunkNumber++;

			if (status == FileStatus.LastChunk)
			{
				if (currentEntry != null)
				{
					currentEntry.Dispose();
					currentEntry = null;
				}

				object info;
				if (!isManifest && @params.TryGetValue("BackupFileInfo", out info))
				{
					var data2 = MobileDevice.Apple.CoreFoundation.ToPlist(info, false);

					var infoMetadata = new EntryMetadata();
					infoMetadata.CreationTime = infoMetadata.ModificationTime = infoMetadata.LastAccessTime = DateTime.Now;

					using (var es = target.NewEntry(this.GetFileName((string)@params["DLFileDest"]) + ".mdinfo", infoMetadata))
						es.Write(data2, 0, data2.Length);
				}

				fileNumber++;
				chunkNumber = 0;

				Connection.SendProcessMessage(null,
					new KeyValuePair<object, object>("BackupMessageTypeKey", "kBackupMessageBackupFileReceived")
				);
			}
		}

		void HandleProcessMessage(Dictionary<object, object> message)
		{
			LogInfo("Processing message");
			if (!message.ContainsKey("BackupMessageTypeKey") || (string)message["BackupMessageTypeKey"] != "BackupMessageBackupFinished")
				throw new ServiceException("Failed to complete backup");
		}

		void SaveManifest(IExtractionTarget target)
		{
			if (this.manifest != null && this.manifest.Length > 0)
			{
				var metadata = new EntryMetadata();
				metadata.CreationTime = metadata.ModificationTime = metadata.LastAccessTime = DateTime.Now;

				using (var es = target.NewEntry("Manifest.plist", metadata))
				{
					var buf = this.manifest.GetBuffer();
					es.Write(buf, 0, Math.Min((int)manifest.Length, buf.Length));
				}
			}
		}

		private string GetFileName(string path)
		{
			try
			{
				return System.IO.Path.GetFileName(path);
			}
			catch (System.IO.IOException)
			{
				this.LogError("Failed to get file name for path {0}", path);
				throw;
			}
		}
	}
}
