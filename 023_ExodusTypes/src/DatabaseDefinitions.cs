/*
 * Defines the content category type and the file records that content packs hold. ContentCategory
 * orders instances by sort key, compares equality by name ignoring case, and maps a few fixed
 * names to a multimedia type. The ContentPackFile subclasses add per-kind fields, and their full
 * constructors mark files as not missing. ContentPackFirmware groups firmware files under one
 * content id after checking the list.
 */
namespace Exodus.Types
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class ContentCategory : IComparable<ContentCategory>
    {
        private readonly string name;
        private readonly DirectoryInfo directory;
        private readonly int sortKey;

        public class RelatedMMContentTypeNotFoundException : Exception
        {
            public RelatedMMContentTypeNotFoundException(string contentCategoryName) 
                : base("failed to find related MultimediaContentType for ContentCategory: " + contentCategoryName)
            {
            }
        }

        /// <summary>
        /// The switch is case-sensitive, unlike Equals: "Music" maps to Audio but "music" throws.
        /// Both "Music" and "Audio" map to Audio.
        /// </summary>
        public MultimediaContentType RelatedMMContentType
        {
            get
            {
                switch (Name)
                {
                    case "Music":
                        return MultimediaContentType.Audio;

                    case "Ringtones":
                        return MultimediaContentType.Ringtone;

                    case "Video":
                        return MultimediaContentType.Video;

                    case "Audio":
                        return MultimediaContentType.Audio;

                    default:
                        throw new RelatedMMContentTypeNotFoundException(Name);
                }
            }
        }

        public ContentCategory(string name, DirectoryInfo directory, int sortKey)
        {
            this.name = name;
            this.directory = directory;
            this.sortKey = sortKey;
        }

        public string Name
        {
            get { return this.name; }
        }

        public DirectoryInfo Directory
        {
            get { return this.directory; }
        }

        /// <summary>
        /// Ordering uses only the sort key while equality uses only the name, so two categories
        /// with equal keys compare as 0 without being Equal. A null argument throws.
        /// </summary>
        public int CompareTo(ContentCategory other)
        {
            return this.sortKey.CompareTo(other.sortKey);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }

            ContentCategory otherCategory = other as ContentCategory;
            if (otherCategory == null)
            {
                return false;
            }

            // The comparison ignores case, so "Video" equals "video".
            return string.Compare(this.name, otherCategory.name, true) == 0;
        }

        public override int GetHashCode()
        {
            // The name is lowercased to stay consistent with the case-insensitive Equals. A null
            // name throws here.
            return this.name.ToLower().GetHashCode();
        }

        public override string ToString()
        {
            return this.name;
        }
    }

    /// <summary>
    /// Base record for a content pack file. All properties are settable, and the subclasses'
    /// parameterless constructors leave them at their defaults.
    /// </summary>
    public abstract class ContentPackFile
    {
        public string FullPath { get; set; }

        public bool Missing { get; set; }

        public int FileID { get; set; }

        public string StartActivity { get; set; }

        public string Checksum { get; set; }

        public string URL { get; set; }

        public IEnumerable<Tuple<int?, int?>> FamilyId_AutoPk_matches { get; set; }
    }

    public class ContentPackAppFile : ContentPackFile
    {
        public ContentPackAppFile(string fullPath, int fileID, string url, string startActivity, string checksum)
        {
            this.Missing = false;
            this.FullPath = fullPath;
            this.FileID = fileID;
            this.Checksum = checksum;
            this.StartActivity = startActivity;
            this.URL = url;
        }
    }

    public class ContentPackMediaFile : ContentPackFile
    {
        public MultimediaContentType ContentType { get; set; }
        public DeliveryMethod.DeliveryType DeliveryType { get; set; }
        public string Name { get; private set; }

        public ContentPackMediaFile(string fullPath, int fileID, string url, MultimediaContentType contentType, string checksum, DeliveryMethod.DeliveryType deliveryType, string name)
        {
            this.Missing = false;
            this.FullPath = fullPath;
            this.FileID = fileID;
            this.URL = url;
            this.ContentType = contentType;
            this.Checksum = checksum;
            this.DeliveryType = deliveryType;
            this.Name = name;
        }

        public ContentPackMediaFile()
        {
        }
    }

    public class ContentPackPRLFile : ContentPackFile
    {
        public string ContentID { get; private set; }

        public ContentPackPRLFile(string fullPath, int fileID, string url, string checksum, string contentID)
        {
            this.Missing = false;
            this.FullPath = fullPath;
            this.FileID = fileID;
            this.URL = url;
            this.Checksum = checksum;
            this.ContentID = contentID;
        }

        public ContentPackPRLFile()
        {
        }
    }

    public class ContentPackFirmware
    {
        public IList<ContentPackFile> Files { get; private set; }
        public string ContentId { get; private set; }
        /// <summary>
        /// Requires a non-null, non-empty list in which every path is rooted. The content id is
        /// stored unchecked.
        /// </summary>
        public ContentPackFirmware(IList<ContentPackFile> files, string contentId)
        {
            if (files == null || files.Count == 0)
            {
                throw new ArgumentException("[ContentPackFirmware constructor]: invalid parameter", "files");
            }

            // A null entry in the list throws a NullReferenceException here.
            if (files.Any(file => !Path.IsPathRooted(file.FullPath)))
            {
                throw new ArgumentException("The file paths must be absolute.", "files");
            }

            this.Files = files;
            this.ContentId = contentId;
        }
    }


    public class ContentPackFirmwareFile : ContentPackFile
    {
        public int Order { get; set; }
        public string ContentID { get; private set; }
        public string FolderPath { get; set; }
        public long FileSize { get; set; }

        /// <summary>
        /// The value given for Order is stored as is, and nothing here sorts files by it.
        /// </summary>
        public ContentPackFirmwareFile(string fullPath, int fileID, string url, string checksum, int order, string contentID, long fileSize)
        {
            this.Missing = false;
            this.FullPath = fullPath;
            this.FileID = fileID;
            this.URL = url;
            this.Checksum = checksum;
            this.Order = order;
            this.ContentID = contentID;
            this.FileSize = fileSize;
        }

        public ContentPackFirmwareFile()
        {
        }
    }

}
