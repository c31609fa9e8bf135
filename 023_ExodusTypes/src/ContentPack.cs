/*
 * Describes a named content pack for one phone model, holding the applications and the media
 * files, grouped by content type, that callers add to it. The constructor fixes the name and
 * model. The exposed collections are mutable, and the Has* properties report whether anything was
 * added.
 */
using System;
using System.Collections.Generic;

using Zalvetor.Exodus.Utilities;

namespace Exodus.Types
{
    using System.IO;
    using log4net;

    public class ContentPack
    {
        private readonly string name;
        private readonly IPhoneModel model;
        private string coverImagePath;

        /// <summary>
        /// The list is created empty and handed out through Applications. HasApplications is true
        /// once a caller has added one entry.
        /// </summary>
        private readonly IList<ContentPackApplication> applications = new List<ContentPackApplication>();
        private readonly AutoCreateDictionary<MultimediaContentType, IList<ContentPackFile>, List<ContentPackFile>> mediaFiles = 
            new AutoCreateDictionary<MultimediaContentType, IList<ContentPackFile>, List<ContentPackFile>>();

        /// <summary>
        /// Name and model are required. AutoInstall is stored as given and cannot be changed
        /// afterwards.
        /// </summary>
        public ContentPack(string name, IPhoneModel model, bool autoInstall)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            
            this.name = name;
            this.model = model;
            this.AutoInstall = autoInstall;
        }

        public string Name
        {
            get { return this.name; }
        }

        public bool AutoInstall { get; private set; }

        public IPhoneModel Model
        {
            get { return this.model; }
        }

        public AutoCreateDictionary<MultimediaContentType, IList<ContentPackFile>, List<ContentPackFile>> MediaFiles
        {
            get { return this.mediaFiles; }
        }

        public IList<ContentPackApplication> Applications
        {
            get { return this.applications; }
        }

        public string Price { get; set; }

        public string CoverImagePath
        {
            get
            {
                return this.coverImagePath;
            }

            // Null and empty values are accepted. Any other value must be rooted: "img\c.png"
            // throws, while "C:\img\c.png" is stored.
            set
            {
                if (!string.IsNullOrEmpty(value) &&
                    !Path.IsPathRooted(value))
                {
                    throw new ArgumentException("The path must be absolute.", "value");
                }

                this.coverImagePath = value;
            }
        }

        /// <summary>
        /// True when at least one application or one media entry has been added.
        /// </summary>
        public bool HasContent
        {
            get
            {
                return this.HasApplications || this.HasMedia;
            }
        }

        public bool HasApplications
        {
            get
            {
                return this.Applications.Count != 0;
            }
        }

        public bool HasMedia
        {
            get
            {
                return this.mediaFiles.Count != 0;
            }
        }

        public override string ToString()
        {
            return this.name;
        }

    }
}
