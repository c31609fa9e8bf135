using System;
using System.Collections.Generic;
using MobileDevice;
using MobileDevice.Connections.Raw;
using MobileDevice.Connections.PList;
using System.IO;
using Services.Interface;
using Services.Util.FileSystem;

namespace Services.FileRelay
{
	public class FileRelayService : ExtractionServiceBase
	{
		private const string FILE_EXTENSION = ".cpio.gz";

		private const string REQUEST_SOURCES = "Sources";
		
		private const string REPLY_STATUS = "Status";

		private const string REPLY_STATUS_ACKNOWLEDGED = "Acknowledged";

		private const string REPLY_ERROR = "Error";

		private const string REPLY_ERROR_STAGING_EMPTY = "StagingEmpty";

		PListConnection connection;

		public FileRelayService()
		{
			Services.Add(new ServiceDescriptor {Name = "com.apple.mobile.file_relay"});
			LogName = "File Relay";
		}

		protected override void OnServiceStarted(Device device, ServiceHandle service, string serviceName)
		{
			base.OnServiceStarted(device, service, serviceName);
			connection = new PListConnection(service, true);
		}

		protected override void ExtractInternal(IExtractionTarget target, IExtractionParameters @params, CancellationToken ct)
		{
			var fileRelayParams = @params as FileRelayExtractionParameters;
			if (fileRelayParams == null) {
				throw new ServiceException("Extraction parameters must be specified with sources to extract");
			}

			for (int i = 0; i < fileRelayParams.Sources.Count; ++i) {
				// Need to restart if extracting multiple sources
				if(i > 0) Restart();

				try {
					LogInfo("Extracting source: {0}", fileRelayParams.Sources[i]);
					ExtractSource(target, ct, fileRelayParams.Sources[i]);
				} catch (ServiceException e) {
					LogError("Failed to extract source {0}: {1}", fileRelayParams.Sources[i], e.Message);
				}

				UpdateExtractionProgress((double)i / fileRelayParams.Sources.Count * 100);
			}
		}

		public void ExtractSource(IExtractionTarget target, CancellationToken ct, string source)
		{
			ct.ThrowIfCancellationRequested();
			
			connection.Send(new Dictionary <object, object> {{REQUEST_SOURCES, new object [] {source}}});
			
			IDictionary <object, object> response;
			try {
				response = connection.Receive <IDictionary <object, object>>();
				if (response.ContainsKey(REPLY_ERROR)) {
					if ((string)response[REPLY_ERROR] == REPLY_ERROR_STAGING_EMPTY) {
						throw new ServiceException(String.Format("Unable to retrieve source: {0}, reason: target files on device are empty", source));
					}
					throw new ServiceException(String.Format("Unable to retrieve source: {0}, reason: {1}", source, response[REPLY_ERROR]));
				}
				if (!response.ContainsKey(REPLY_STATUS) || (string)response[REPLY_STATUS] != REPLY_STATUS_ACKNOWLEDGED) {
					throw new ServiceException(String.Format("Unable to retrieve source: {0}", source));
				}
			} catch (RawConnectionDisconnectedException) {
				LogError("Failed to request source {0}", source);
				return;
			}

			var metadata = new EntryMetadata();
			metadata.CreationTime = metadata.ModificationTime = metadata.LastAccessTime = DateTime.Now;
			using (var entry = target.NewEntry(source + FILE_EXTENSION, metadata)) {
				ReadFileSet(entry, ct);
			}
		}
		
		private void ReadFileSet(IExtractionEntry entry, CancellationToken ct)
		{
			var buffer = new byte[0x4000];
			try {
				while (true) {
					ct.ThrowIfCancellationRequested();

					var length = ((RawConnection)connection).Receive(buffer);
					entry.Write(buffer, 0, length);
				}
			}
			catch (RawConnectionDisconnectedException) {
				// Done receiving
			}
		}
	}
}
