/*
 * Maps each content category to its own subfolder of the content folder from MCDPaths, such as
 * "content\Audio" for audio. The folders are fixed in the constructor, and the indexer chooses one
 * by category. Only PrlDirectoryPath has a public setter, and because the indexer reads the
 * current property value, a new PRL path takes effect for lookups at once.
 */
using System.IO;

namespace Exodus.MCDClient
{
	internal class MCDContentPaths
	{
		public string ApplicationDirectoryPath { get; private set; }
		public string AudioDirectoryPath { get; private set; }
		public string ContentPackDirectoryPath { get; private set; }
		public string CouponsDirectoryPath { get; private set; }
		public string FirmwareDirectoryPath { get; private set; }
		public string PrlDirectoryPath { get; set; }
		public string VideoDirectoryPath { get; private set; }

		public MCDContentPaths(MCDPaths mcdPaths)
		{
			this.ApplicationDirectoryPath = Path.Combine(mcdPaths.ContentPath, "Application");
			this.AudioDirectoryPath = Path.Combine(mcdPaths.ContentPath, "Audio");
			this.ContentPackDirectoryPath = Path.Combine(mcdPaths.ContentPath, "ContentPack");
			this.CouponsDirectoryPath = Path.Combine(mcdPaths.ContentPath, "Coupons");
			this.FirmwareDirectoryPath = Path.Combine(mcdPaths.ContentPath, "Firmware");
			this.PrlDirectoryPath = Path.Combine(mcdPaths.ContentPath, "Prl");
			this.VideoDirectoryPath = Path.Combine(mcdPaths.ContentPath, "Video");
		}

		/// <summary>
		/// Returns the folder for a category; any enum value without a case gives null, so callers
		/// must check for null before using the path.
		/// </summary>
		public string this[ContentCategoryType contentPackCategory]
		{
			get
			{
				switch (contentPackCategory)
				{
					case ContentCategoryType.Application:
						return this.ApplicationDirectoryPath;
					case ContentCategoryType.Audio:
						return this.AudioDirectoryPath;
					case ContentCategoryType.ContentPack:
						return this.ContentPackDirectoryPath;
					case ContentCategoryType.Coupons:
						return this.CouponsDirectoryPath;
					case ContentCategoryType.Firmware:
						return FirmwareDirectoryPath;
					case ContentCategoryType.Prl:
						return this.PrlDirectoryPath;
					case ContentCategoryType.Video:
						return this.VideoDirectoryPath;
					default:
						return null;
				}
			}
		}
	}
}
