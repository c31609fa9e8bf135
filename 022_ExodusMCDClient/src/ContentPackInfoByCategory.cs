/*
 * Builds a map from category name to the content packs found on disk for that category. Create
 * reads the categories manifest and walks each existing category directory. It parses a
 * content.xml from every subdirectory that has one and appends the result to that category's list.
 * Once all lists are filled, a second pass takes icons for shortcut applications from the
 * Application packs and copies them onto matching applications in ContentPack packs. Keys stay
 * sorted by the default string comparer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Zalvetor.Exodus.Utilities;
using Exodus.Types;

namespace Exodus.MCDClient
{

    /// <summary>
    /// Pairs a parsed pack manifest with the category it was found under.
    /// </summary>
    public class ContentPackInfo
    {
        #region public fields

        public ContentCategory category;
        public ContentPackManifest manifest;

        #endregion
    }

    public class ContentPackInfoByCategory : SortedDictionary<string, IList<ContentPackInfo>>
    {
        #region public methods

        public IList<ContentPackInfo> GetOrCreateValue(string name)
        {
            // Passes List<ContentPackInfo> as the concrete type for values that have to be
            // created.
            return this.GetOrCreateValue<string, IList<ContentPackInfo>, List<ContentPackInfo>>(name);
        }

        #endregion

        #region constructor methods

        /// <summary>
        /// Private, so Create is the only way to get an instance.
        /// </summary>
        private ContentPackInfoByCategory()
            : base(){}

        #endregion

        #region factory methods

        public static ContentPackInfoByCategory Create(string contentPackCategoriesManifestFilePath, bool featureEnabled)
        {
            var result = new ContentPackInfoByCategory();

            if (!File.Exists(contentPackCategoriesManifestFilePath))
            {
                var message = string.Format(@"Warning: Content pack categories manifest file '{0}' was not found; not processing.", contentPackCategoriesManifestFilePath);
                // A missing manifest is reported by throwing, even though the message text calls
                // it a warning.
                throw new FileNotFoundException(message);
            }

            ContentCategoriesManifest contentCategoriesManifest;
            try
            {
                if (contentPackCategoriesManifestFilePath == null) throw new ArgumentNullException(@"contentPackCategoriesManifestFilePath");

                var contentCategoriesBasePath = Path.GetDirectoryName(contentPackCategoriesManifestFilePath);
                // GetDirectoryName returns null for a root path, and that case is rejected here.
                if (contentCategoriesBasePath == null) throw new ArgumentNullException(@"contentPackCategoriesManifestFilePath");
                
                using (var manifestStream = new FileStream(contentPackCategoriesManifestFilePath, FileMode.Open))
                {
                    // The base path is made absolute, so relative category sources resolve to
                    // absolute directories.
                    contentCategoriesManifest = new ContentCategoriesManifest(manifestStream, Path.GetFullPath(contentCategoriesBasePath));
                }
            }
            catch (XmlException)
            {
                // A malformed categories manifest stops the whole build, unlike a malformed pack
                // manifest below.
                throw;
            }

            foreach (var category in contentCategoriesManifest.Categories)
            {
                // A category whose directory is missing gets no key at all, while an existing but
                // empty directory still gets an empty list.
                if (!category.Directory.Exists) continue;

                // Categories that share a name share one list, so their packs are merged.
                var infoList = result.GetOrCreateValue(category.Name);

                // Only immediate subdirectories are treated as candidate packs, and those without
                // content.xml are ignored.
                foreach (var packDirectory in category.Directory.GetDirectories())
                {
                    var contentPackManifestFilePath = Path.Combine(packDirectory.FullName, @"content.xml");
                    if (!File.Exists(contentPackManifestFilePath)) continue;
                    try
                    {
                        var manifest = new ContentPackManifest(contentPackManifestFilePath, featureEnabled);
                        infoList.Add(new ContentPackInfo() { category = category, manifest = manifest });
                    }
                    catch (XmlException)
                    {
                        // A pack with malformed XML is dropped and scanning goes on; any other
                        // exception type still propagates.
                        continue;
                    }
                }
            }
            // This runs last because the ContentPack pass needs every Application pack's shortcuts
            // gathered first.
            UpdateShortCutIconsIfNeeded(result);

            return result;
        }

        private static void UpdateShortCutIconsIfNeeded(ContentPackInfoByCategory infoByCategory)
        {
            var shortcutIcons = new Dictionary<string, string>();
            if (infoByCategory.ContainsKey(@"Application"))
            {
                foreach (var info in infoByCategory[@"Application"])
                {
                    // Every shortcut application in an Application pack gets that pack's cover
                    // image as its icon.
                    var iconFilePath = Path.Combine(info.manifest.BasePath, info.manifest.CoverImagePath);
                    foreach (var section in info.manifest.ContentSections)
                    {
                        foreach(var application in section.Applications.Where(e => e.DeliveryType == DeliveryMethod.DeliveryType.Shortcut))
                        {
                            application.IconPath = iconFilePath;
                            // If two shortcuts have the same ContentId, the one processed later
                            // sets the icon copied below.
                            shortcutIcons[application.ContentId] = application.IconPath;
                        }
                    }
                }
            }

            // Nothing to propagate when no shortcut icons were collected.
            if (infoByCategory.ContainsKey(@"ContentPack") && shortcutIcons.Count != 0)
            {
                foreach (var info in infoByCategory[@"ContentPack"])
                {
                    foreach (var section in info.manifest.ContentSections)
                    {
                        var applications = section.Applications;
                        // The match is by ContentId alone, whatever the delivery type of the
                        // ContentPack application.
                        foreach (var application in applications.Where(e => shortcutIcons.ContainsKey(e.ContentId)))
                        {
                            application.IconPath = shortcutIcons[application.ContentId];
                        }
                    }
                }
            }
        }

        #endregion
    }
}
