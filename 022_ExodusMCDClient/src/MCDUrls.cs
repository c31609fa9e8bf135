/*
 * Builds the content server's API addresses from a base URL whose trailing slash is removed. The
 * archive address ends in a nocache parameter set to the current UTC ticks, so each call yields a
 * different URL. A file URL is the file id appended to the ContentFile path.
 */
using System;

namespace Exodus.MCDClient
{
	internal class MCDUrls
	{
		/// <summary>
		/// Full url for the MCD server.
		/// </summary>
		public string MCDServerBaseUrl { get; private set; }

		/// <summary>
		/// Base url for content zip file.
		/// </summary>
		public string BaseContentZipUrl { get; private set; }

		/// <summary>
		/// Base url for individual content files.
		/// </summary>
		public string BaseContentFileUrl { get; private set; }

		/// <summary>
		/// Base url for the content checksum file.
		/// </summary>
		public string BaseContentChecksumUrl { get; private set; }

		public MCDUrls(string mcdServerBaseUrl)
		{
			this.MCDServerBaseUrl = RemoveTrailingSlash(mcdServerBaseUrl);
			this.BaseContentZipUrl = this.MCDServerBaseUrl + "/api/DescriptionData?includeBlobs=true&nocache=";
			this.BaseContentFileUrl = this.MCDServerBaseUrl + "/api/ContentFile/";
			this.BaseContentChecksumUrl = this.MCDServerBaseUrl + "/api/DescriptionDataHash";
		}

		private static string RemoveTrailingSlash(string url)
		{
			if (url[url.Length - 1] == '/')
			{
				url = url.Substring(0, url.Length - 1);
			}
			return url;
		}

		/// <summary>
		/// Constructs the full url to grab the complete content zip.
		/// </summary>
		public string GenerateContentZipUrl()
		{
			return this.BaseContentZipUrl + DateTime.UtcNow.Ticks;
		}

		/// <summary>
		/// Constructs the full url to grab an individual content file.
		/// </summary>
		public string GenerateContentFileUrl(int fileId)
		{
			// For file id 42 this gives "{base}/api/ContentFile/42".
			return this.BaseContentFileUrl + fileId;
		}
	}
}
