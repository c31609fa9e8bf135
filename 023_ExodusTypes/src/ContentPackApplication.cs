/*
 * Describes one application inside a content pack: its files grouped by role, delivery type,
 * identifiers and display data. The constructor checks that every file path is absolute before
 * storing anything else. The obsolete constructor forwards to it with no minimum version.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Exodus.Types
{
    using System.IO;

    public class ContentPackApplication
    {
        private readonly ContentPack contentPack;
        private readonly IDictionary<string, IList<ContentPackFile>> filesByRole;
        private readonly string minVersion;

        public ContentPackApplication(ContentPack contentPack,
                                      IDictionary<string, IList<ContentPackFile>> filesByRole,
                                      string minVersion,
                                      DeliveryMethod.DeliveryType deliveryType,
                                      string contentId,
                                      string name,
                                      string startActivity,
                                      string url,
                                      string iconSource)
        {
            // The pack reference is stored without a null check.
            this.contentPack = contentPack;

            // Every file in every role list must have a rooted path. A null dictionary, a null
            // list or a null file fails here with a NullReferenceException instead of this
            // ArgumentException.
            if (filesByRole.Values.SelectMany(files => files).Any(file => !Path.IsPathRooted(file.FullPath)))
            {
                throw new ArgumentException("The file paths must be absolute.", "filesByRole");
            }

            this.filesByRole = filesByRole;
            this.minVersion = minVersion;
            // A new application starts as available. Available and DeliveryType stay settable
            // after construction.
            this.Available = true;
            this.DeliveryType = deliveryType;
            this.StartActivity = startActivity;
            this.ContentId = contentId;
            this.Name = name;
            this.Icon = iconSource;
            this.Url = url;
        }

        /// <summary>
        /// Passes buildId through as the content id and null as MinVersion.
        /// </summary>
        [Obsolete("Remained for iPhone build backward compatibility")]
        public ContentPackApplication(ContentPack contentPack,
            IDictionary<string, IList<ContentPackFile>> filesByRole,
            DeliveryMethod.DeliveryType deliveryType,
            string buildId, string name,
            string startActivity,
            string url,
            string iconSource)
            : this(contentPack, filesByRole, null, deliveryType, buildId, name, startActivity, url, iconSource)
        {
        }

        public string ContentId { get; private set; }
        public string Name { get; private set; }
        public string StartActivity { get; private set; }
        public string Icon { get; private set; }
        public string Url { get; private set; }

        public ContentPack ContentPack
        {
            get { return this.contentPack; }
        }

        public IDictionary<string, IList<ContentPackFile>> FilesByRole
        {
            get { return this.filesByRole; }
        }

        public string MinVersion
        {
            get { return this.minVersion; }
        }

        public bool Available { get; set; }
        public DeliveryMethod.DeliveryType DeliveryType { get; set; }
    }
}
