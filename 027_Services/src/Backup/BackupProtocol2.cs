using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MobileDevice;
using MobileDevice.Connections.DeviceLink;
using System.IO;
using Services.Interface;
using MobileDevice.Connections.PList;
using Services.Util.PList;

namespace Services.Backup
{
	
	class BackupProtocol2 : BackupProtocol
	{
		private const string TARGET_IDENTIFIER = "TargetIdentifier";
		
		private const string REQUEST_BACKUP = "Backup";

		private const string REQUEST_CHANGE_PASSWORD = "ChangePassword";

		private const string FILE_ERROR_STRING = "DLFileErrorString";

		private const string FILE_ERROR_CODE = "DLFileErrorCode";

		private const string FILE_TYPE = "DLFileType";

		private const string FILE_TYPE_DIRECTORY = "DLFileTypeDirectory";

		private const string FILE_TYPE_FILE = "DLFileTypeRegular";
		
		private const string FILE_SIZE = "DLFileSize";
		
		private const string FILE_MODIFICATION_DATE = "DLFileModificationDate";

		private const string NO_FILE_ERROR_MESSAGE = "No such file or directory";

		private const int NO_FILE_ERROR_CODE = -6;
		
		private const string FILE_EXISTS_ERROR_MESSAGE = "Cannot create a file when that file already exists.\r\n (183)";

		private const int FILE_EXISTS_ERROR_CODE = -7;
				
		private const string STATUS_FILE = "Status.plist";
		
		private const int CODE_SUCCESS = 0;

		private const int CODE_ERROR_REMOTE = 11;
		
		private const int CODE_FILE_DATA = 12;

		public BackupProtocol2(Device device, ServiceHandle service)
			: base(device, service)
		{
		}
		
		protected override void InitInternal()
		{
		    Connection.VersionExchange(300, 0);		           
			Connection.SetProtocolVersion(2.1);
		}

		protected override void BackupInternal(IExtractionTarget target, CancellationToken ct)
		{
			LogInfo("Sending backup request");

			Connection.SendProcessMessage(REQUEST_BACKUP, new KeyValuePair <object, object> [] {new KeyValuePair<object, object>(TARGET_IDENTIFIER, Device.Identifier)});
			RunProtocol(target, ct);
		}

		protected override void ChangePasswordInternal(string oldPassword, string newPassword, CancellationToken ct)
		{
			var parameters = new Dictionary <object, object> {{TARGET_IDENTIFIER, Device.Identifier}};
			if (oldPassword != null) parameters.Add ("OldPassword", oldPassword);
			if (newPassword != null) parameters.Add ("NewPassword", newPassword);
			LogInfo("Sending change password request");
			Connection.SendProcessMessage(REQUEST_CHANGE_PASSWORD, parameters.ToArray());
			RunProtocol(null, ct);
		}

		protected override bool HandleMessageInternal(IExtractionTarget target, CancellationToken ct, object[] message, Dictionary <string, BackupEntry> entries)
		{
			var command = DeviceLinkConnection.GetMessageType((string)message[0]);
			LogDebug("Received command: {0}", command);
			
			UpdateProgress(command, message);

			var done = true;
			switch(command) {
				case DeviceLinkMessage.DownloadFiles:
					HandleDownloadFiles(entries, ((object[])message[1]).Cast <string>(), ct);
					break;
					
				case DeviceLinkMessage.UploadFiles:
					HandleUploadFiles(target, entries, GetSize(message[3]), ct);
					break;

				case DeviceLinkMessage.GetFreeDiskSpace:
					HandleGetFreeDiskSpace();
					break;

				case DeviceLinkMessage.ListFiles:
					HandleContentsOfDirectory(entries, (string)message[1]);
					break;

				case DeviceLinkMessage.CreateDirectory:
					HandleCreateDirectory(entries, (string)message[1]);
					break;

				case DeviceLinkMessage.MoveFiles:
				case DeviceLinkMessage.MoveFilesAlt:
					HandleMoveFiles(entries, (Dictionary <object, object>)message[1]);
					break;

				case DeviceLinkMessage.RemoveFiles:
				case DeviceLinkMessage.RemoveFilesAlt:
					HandleRemoveFiles(entries, ((object[])message[1]).Cast <string>());
					break;

				case DeviceLinkMessage.CopyFiles:
					HandleCopyFiles((Dictionary <object, object>)message[1]);
					break;

				case DeviceLinkMessage.Disconnect:
					throw new ServiceException("Device disconnected");
					
				case DeviceLinkMessage.ProcessMessage:
					HandleProcessMessage((Dictionary <object, object>)message[1]);
					done = false;
					break;
				
				default:
					throw new ServiceException(string.Format("Don't know how to handle command of type {0}", command));
			}

			return done;
		}
		
		private void HandleDownloadFiles(Dictionary <string, BackupEntry> entries, IEnumerable <string> files, CancellationToken ct)
		{			
			var errors = new Dictionary <object, object>();
			
			foreach (var file in files) {
				var name = GetFileName(file);

				((PListConnection)Connection).SendRaw(Encoding.UTF8.GetBytes(file));
				if (entries.ContainsKey(name + "_")) {
					LogDebug("Sending (not really) file: {0}", file);
				}
				else {
					LogDebug("Sending NO_FILE for: {0}", file);
					((PListConnection)Connection).SendRaw(Encoding.ASCII.GetBytes(((char)0x06 /* CODE_ERROR_LOCAL */) + NO_FILE_ERROR_MESSAGE));
					errors.Add(file, new Dictionary <object, object> {{FILE_ERROR_STRING, NO_FILE_ERROR_MESSAGE}, {FILE_ERROR_CODE, NO_FILE_ERROR_CODE}});
				}
			}
			
			// Terminate file download.
			((PListConnection)Connection).SendRaw(new byte[0]);
			
			if (errors.Count > 0) {
				Connection.SendStatusResponseMessage(-13, "Multi status", errors);
			} else {
				Connection.SendStatusResponseMessage(CODE_SUCCESS, null, new Dictionary <object, object>());
			}
		}

		private void HandleUploadFiles(IExtractionTarget target, Dictionary <string, BackupEntry> entries, long totalSize, CancellationToken ct)
		{
			if (target == null) {
				throw new ServiceException("Can't copy files from device - no extraction target was specified");
			}
			
			long totalReceived = 0;
				
			while (true) {
				ct.ThrowIfCancellationRequested();

				var data = ((PListConnection)Connection).ReceiveRaw();
				if (data == null) break;

				// Get device path
				var devicePath = Encoding.UTF8.GetString(data);
				
				// Get local path
				data = ((PListConnection)Connection).ReceiveRaw();
				if (data == null) break;
				var path = Encoding.UTF8.GetString(data);

				var name = GetFileName(path);
				
				LogInfo("Receiving file: {0} ({1} on device)", path, devicePath);

				var metadata = new EntryMetadata();
				metadata.CreationTime = metadata.ModificationTime = metadata.LastAccessTime = DateTime.Now;
				long size = 0;
				using (var entry = target.NewEntry(name, metadata)) {
					var extractor = new Extractor(Connection);
					var receiving = true;
					
					while (receiving) {
						var first = true;
						
						foreach (Extractor.PListDataReadResult result in extractor.ReceiveRaw(ct, 4096)) {
							data = result.Data;
							
							if (first) {
								// Check the message code
								var code = ((int)data[0]);
								if (code != CODE_FILE_DATA) {
									if (code == CODE_ERROR_REMOTE) {
										var error = Encoding.ASCII.GetString(data, 1, data.Length - 1);
										LogWarning("Remote error on file {0}: {1}", path, error);
									}
									else if (code != CODE_SUCCESS) {
										LogWarning("Received unknown code for file {0}: {1}", path, code);
									}
									receiving = false;
									break;
								}

								entry.Write(data, 1, data.Length - 1);
								size += data.Length - 1;
								totalReceived += data.Length - 1;
							} else {
								entry.Write(data, 0, data.Length);
								size += data.Length;
								totalReceived += data.Length;
							}
							
							first = false;
							
							// Update progress
							if (totalSize > 0) {
								var progressRange = (uploadTargetProgress - uploadInitialProgress);
								var progressIncrement = (double)totalReceived / totalSize * progressRange;
								var progress = uploadInitialProgress + progressIncrement;
								UpdateExtractionProgress(progress);
							}
						}
					}
					
					entries[name] = new BackupEntry {
						DevicePath = devicePath,
						LocalPath = path,
						Size = size,
						Deleted = false,
						Type = BackupEntry.EntryType.File
						};
				}
			}

			Connection.SendStatusResponseMessage(0, null, new Dictionary <object, object>());
		}

		private void HandleGetFreeDiskSpace()
		{
			LogInfo("Sending free space");
			
			Connection.SendStatusResponseMessage(0, null, long.MaxValue);
		}

		private void HandleContentsOfDirectory(Dictionary <string, BackupEntry> entries, string directory)
		{
			LogInfo("Sending content of directory: {0}", directory);
			var content = new Dictionary <object, object> ();
			BackupEntry entry;
			if (directory == Device.Identifier && entries.Count > 0 && entries.TryGetValue(STATUS_FILE, out entry)) {
				content.Add(STATUS_FILE, new Dictionary <object, object> {
					{FILE_TYPE, FILE_TYPE_FILE},
					{FILE_MODIFICATION_DATE, DateTime.Now},
					{FILE_SIZE, entry.Size}
					});
			}
			Connection.SendStatusResponseMessage(CODE_SUCCESS, null, content);
		}

		private void HandleCreateDirectory(Dictionary <string, BackupEntry> entries, string directory)
		{
			var existing = from entry in entries.Values
				where entry.LocalPath == directory && entry.Type == BackupEntry.EntryType.Folder && !entry.Deleted select entry;
		
			if (existing.Any()) {
				LogInfo("Requested to create an existing directory: {0}", directory);
				Connection.SendStatusResponseMessage(FILE_EXISTS_ERROR_CODE, FILE_EXISTS_ERROR_MESSAGE, null);
				return;
			}

			LogInfo("Creating directory: {0}", directory);
			entries[directory] = new BackupEntry {LocalPath = directory, Deleted = false, Type = BackupEntry.EntryType.Folder};
			Connection.SendStatusResponseMessage(CODE_SUCCESS, null, null);
		}

		private void HandleMoveFiles(Dictionary <string, BackupEntry> entries, Dictionary <object, object> moves)
		{
			LogInfo("Moving {0} files", moves.Count);
			
			foreach (var op in moves) {
				var source = (string)op.Key;
				var destination = (string)op.Value;

				var name = GetFileName(source);
				BackupEntry entry;
				if (entries.TryGetValue(name, out entry) && !entry.Deleted) {
					entry.LocalPath = destination;
					var newName = GetFileName(destination);
					if (newName != name) {
						entries.Remove(name);
						entries[newName] = entry;
					}
				}
			}

			Connection.SendStatusResponseMessage(CODE_SUCCESS, null, new Dictionary <object, object>());
		}

		private void HandleRemoveFiles(Dictionary <string, BackupEntry> entries, IEnumerable <string> files)
		{
			LogInfo("Removing {0} files", files.Count());
			
			foreach (var file in files) {
				var name = GetFileName(file);
				BackupEntry entry;
				if (entries.TryGetValue(name, out entry)) {
					entry.Deleted = true;
				}
			}

			Connection.SendStatusResponseMessage(CODE_SUCCESS, null, new Dictionary <object, object>());
		}

		private void HandleCopyFiles(Dictionary <object, object> copies)
		{
			LogInfo("Copying {0} files", copies.Count);
			
			Connection.SendStatusResponseMessage(CODE_SUCCESS, null, new Dictionary <object, object>());
		}

		private void HandleProcessMessage(Dictionary <object, object> message)
		{
			LogInfo("Processing message");
			
			if ((string)message["MessageName"] != "Response") {
				throw new ServiceException("Expected 'Response' but received " + message["MessageName"]);
			}

			if (message.ContainsKey ("ErrorCode") && (int)message["ErrorCode"] != 0) {
				if (message.ContainsKey ("ErrorDescription")) {
					throw new ServiceException("Failed to complete backup, reason: " + message["ErrorDescription"]);
				} else {
					throw new ServiceException("Failed to complete backup");
				}
			}
			Connection.Send(new object[] { GetWireName(DeviceLinkMessage.Disconnect) });
		}
		
		private string GetFileName(string path)
		{
			try {
				return Path.GetFileName(path);
			} catch (IOException) {
				LogError("Failed to get file name for path {0}", path);
				throw;
			}
		}

		private void UpdateProgress(DeviceLinkMessage command, object[] message)
		{
			switch(command) {	
				case DeviceLinkMessage.DownloadFiles:
					UpdateExtractionProgress((double)message[3]);
					break;

				case DeviceLinkMessage.UploadFiles:
					if (GetSize(message[3]) == 0) {
						UpdateExtractionProgress((double)message[2]);
					} else {
						UpdateTargetProgress((double)message[2]);
					}
					break;

				case DeviceLinkMessage.CreateDirectory:
					UpdateExtractionProgress((double)message[3]);
					break;
					
				case DeviceLinkMessage.MoveFiles:
				case DeviceLinkMessage.MoveFilesAlt:
					UpdateExtractionProgress((double)message[3]);
					break;
					
				case DeviceLinkMessage.RemoveFiles:
				case DeviceLinkMessage.RemoveFilesAlt:
					UpdateExtractionProgress((double)message[3]);
					break;
					
				default:
					break;
			}
		}

		private void UpdateTargetProgress(double progress)
		{
			uploadInitialProgress = ExtractionProgress;
			uploadTargetProgress = progress;
		}

		private double uploadInitialProgress;
		private double uploadTargetProgress;
	}
}
