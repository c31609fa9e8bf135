/*
 * Loads a content pack manifest XML into a tree of section and element objects, then builds a
 * ContentPack for one phone model from it. The constructor turns every content element into a
 * ContentSection. Each section parses its match rules, apps, media files, PRLs and firmware into
 * the nested element classes, and only sections with something deliverable are kept. HasFamily
 * gives a quick family-name check before any download. MatchPhone runs each kept section's rules
 * against a model and copies the apps and media that the model or the feature flag allows into a
 * new pack, with file paths resolved under directories derived from the manifest's location.
 * MatchPhone never changes the parsed sections, so the same manifest can be matched against many
 * models in turn.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Zalvetor.Exodus.Utilities;
using Exodus.Types;
using System.Xml;
using System.Text.RegularExpressions;
using System.Linq;

namespace Exodus.MCDClient
{
    public class ContentPackManifest
    {
        /// <summary>
        /// Full path of the directory that holds the manifest file; the cover image path is
        /// qualified against it.
        /// </summary>
        private readonly string basePath;
        private readonly MCDContentPaths _mcdContentPaths;
        /// <summary>
        /// Grandparent of basePath; the directory one level above it becomes the root given to
        /// MCDPaths, so basePath must lie at least three levels below a drive or share root.
        /// </summary>
        private readonly string basePathParent;
        private readonly string coverImagePath;
        /// <summary>
        /// When true, MatchPhone takes apps and media without looking at the model's upload and
        /// write support; the format and size checks on media still apply.
        /// </summary>
        private readonly bool _mediaContentDistributionEnabled;

        public bool AutoInstall
        { private set; get; }

        public IEnumerable<ContentSection> ContentSections
        { get { return contentSections; } }

        /// <summary>
        /// Filled only by the constructor, in document order, and only with sections that passed
        /// the content check.
        /// </summary>
        private readonly List<ContentSection> contentSections = new List<ContentSection>();

        public string CoverImagePath
        { get { return coverImagePath; } }

        public string BasePath
        { get { return basePath; } }

        public ContentPackManifest(string filePath, bool isFeatureEnabled)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");
            _mediaContentDistributionEnabled = isFeatureEnabled;
            // Example: for C:\a\b\c\manifest.xml, basePath is C:\a\b\c, basePathParent is C:\a,
            // and MCDPaths is rooted at C:\.
            basePath = Path.GetFullPath(Path.GetDirectoryName(filePath));
            basePathParent = Directory.GetParent(basePath).Parent.FullName;
            _mcdContentPaths = new MCDContentPaths(new MCDPaths(Directory.GetParent(basePathParent).FullName));
            var doc = new XmlDocument();
            // With no resolver, loading fetches no external DTDs or entities referenced by the
            // manifest.
            doc.XmlResolver = null;
            doc.Load(filePath);

            // The root element must be contentPack; otherwise this returns null and the
            // SelectNodes call below throws NullReferenceException.
            var contentPackElement = doc.SelectSingleNode("/contentPack");

            foreach (XmlElement contentElement in contentPackElement.SelectNodes(ContentSection.ElementName))
            {
                var contentSection = new ContentSection(contentElement);
                // Sections that list no items at all are dropped at once, before the finer check
                // below.
                if (contentSection.Applications.Count != 0 ||
                    contentSection.MediaFiles.Count != 0 ||
                    contentSection.PRLs.Count != 0 ||
                    contentSection.Firmwares.Count != 0)
                {
                    bool hasContent = false;

                    // An app counts when its delivery is handled by the manager or proxied
                    // server-side, even with no files listed, or when it lists at least one
                    // appFile.
                    hasContent = contentSection.Applications.Any(e =>
                        (e.DeliveryType == DeliveryMethod.DeliveryType.MCDManaged) ||               // Manager MCD
                        (e.DeliveryType == DeliveryMethod.DeliveryType.SureUploadProxy) ||          // Server side MCD
                        e.ApplicationFiles.Any());    // General MCD. 

                    // Any media file makes the section count, but PRLs and firmware count only
                    // when they list files. Example: a section whose only item is a PRL with no
                    // prlFile children is dropped.
                    hasContent = hasContent || contentSection.MediaFiles.Any();
                    hasContent = hasContent || contentSection.PRLs.Any(e => e.PRLFiles.Any());
                    hasContent = hasContent || contentSection.Firmwares.Any(e => e.FirmwareFiles.Any());

                    if (hasContent)
                        this.contentSections.Add(contentSection);
                }
            }

            XmlElement nameElement = (XmlElement)contentPackElement.SelectSingleNode("Name");
            // Falls back to the name of the manifest's directory, e.g. "pack" for C:\a\b\pack.
            Name = (nameElement != null)
                ? nameElement.InnerText
                : Path.GetFileName(basePath);

            XmlElement coverElement = (XmlElement)contentPackElement.SelectSingleNode("coverImage");
            // coverImagePath stays null when the element is absent.
            if (coverElement != null)
            { this.coverImagePath = coverElement.GetAttribute("src"); }

            XmlElement autoInstallElement = (XmlElement) contentPackElement.SelectSingleNode("autoInstall");
            // Only the element's presence is tested, so <autoInstall>false</autoInstall> still
            // sets AutoInstall to true.
            AutoInstall = autoInstallElement != null;
        }

        /// <summary>
        /// Check if the manifest match to the given family.
        /// The matching is according to the given family.
        /// This is here in order, pre download process, to filter the manifest according to the given family.
        /// </summary> 
        public bool HasFamily(IPhoneFamily phoneFamily)
        {
            // Only the first content section decides the result, because the outer loop breaks
            // after one pass; with no sections the result is false.
            var res = false;
            foreach (var match in ContentSections)
            {
                var family = true;
                // A rule with no family attribute, or whose family wildcard matches the name
                // (case-insensitive), makes the section match and stops the scan. The section
                // fails only when every rule names a family that does not match, and a section
                // with no rules matches. Example: rules family A then family B against a name
                // matched only by B give false, then true.
                foreach (var matchElement in match.Matches)
                {
                    if (matchElement.Family != null && !matchElement.FamilyWildcard.IsMatch(phoneFamily.Name))
                    {
                        family = false;
                    }
                    else 
                    {
                        family = true;
                        break;
                    }
                }
                res = family ;
                break;
            }
            return res;
        }

        /// <summary>
        /// Returns the length in bytes, or -1 when the file is missing or cannot be examined, so
        /// every failure reaches the caller as one sentinel value and never as an exception;
        /// MatchPhone skips a media file that gets -1.
        /// </summary>
        private static long GetFileSize(string path)
        {
            try
            {
                var info = new FileInfo(path);
                return info.Exists ? info.Length : -1;
            }
            catch (IOException)
            {
                return -1;
            }
            catch (UnauthorizedAccessException)
            {
                return -1;
            }
            catch (ArgumentException)
            {
                return -1;
            }
            catch (NotSupportedException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Set only by the constructor, from the Name element or the directory name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Matches the pack to the given phone model and represents the pack with a phone model.
        /// We don't want to return the array of IContentPack, cause at the end of the process, we want to return array of IContentPacks with no duplication in the content packs.
        /// Thus we represent one content pack for one phone model.
        /// </summary>
        public ContentPack MatchPhone(IPhoneModel model)
        {
            // A new pack is built on every call, so separate calls for different models share no
            // state.
            var contentPack = new ContentPack(Name, model, AutoInstall);

            foreach (var contentSection in this.ContentSections)
            {
                // A section with neither rules nor apps applies to every model without calling
                // CheckMatch. Otherwise CheckMatch decides, and when a specific family/autoPk rule
                // hit it returns that rule through matchedRule.
                var match = contentSection.Matches.Count == 0 && contentSection.Applications.Count == 0;
                MatchElement matchedRule = null;

                if (!match)
                { match = contentSection.CheckMatch(model, ref matchedRule); }

                if (match)
                {
                    #region Apps

                    // Apps are taken when the feature flag is on or when the model supports any
                    // kind of app upload.
                    if (this._mediaContentDistributionEnabled ||
                        model.AppUploadSupport != AppUploadSupportType.None)
                    {
                        foreach (ApplicationElement appElement in contentSection.Applications)
                        {
                            // Groups this app's files by their role attribute; files with no role
                            // attribute share the empty-string key.
                            var roleFiles = new AutoCreateDictionary<string, IList<ContentPackFile>, List<ContentPackFile>>();

                            foreach (ApplicationFileElement fileElement in appElement.ApplicationFiles)
                            {
                                // The file is first looked for at Source qualified against the
                                // application directory. If nothing exists there, the path <app
                                // dir>\<app name>\<src> is used, where the app name comes from the
                                // parent app element. Example: app "Maps" with src maps.apk falls
                                // back to <app dir>\Maps\maps.apk.
                                var srcFilePath = FileUtilities.QualifyPath(_mcdContentPaths.ApplicationDirectoryPath, fileElement.Source);
                                var sourcePath = File.Exists(srcFilePath) ? srcFilePath 
                                    : Path.Combine(Path.Combine(_mcdContentPaths.ApplicationDirectoryPath, fileElement.Name), fileElement.Source);
                                var cpFile = new ContentPackAppFile(sourcePath, fileElement.FileID, fileElement.URL, fileElement.StartActivity, fileElement.Checksum);
                                roleFiles.GetOrCreateValue(fileElement.Role).Add(cpFile);
                            }

                            string minVersion = null;

                            // minVersion stays null when the section matched without a specific
                            // rule, for example when it has no familyId rules.
                            if (matchedRule != null)
                            { minVersion = matchedRule.MinVersion; }

                            // Each application keeps a reference to the pack it belongs to and is
                            // added to that pack's Applications.
                            var app = new ContentPackApplication(contentPack, roleFiles, minVersion, appElement.DeliveryType, appElement.ContentId, appElement.Name, "", appElement.URL, appElement.IconPath);
                            contentPack.Applications.Add(app);
                        }
                    }
                    else if (contentSection.Applications.Count > 0)
                    {
                        // An unsupported application was found. This is currently ignored.
                        // We don't want to return null because then content only MCD packs wouldn't be copied to the device.
                    }
                    #endregion

                    foreach (MediaFileElement multimediaFileElem in contentSection.MediaFiles)
                    {
                        // ContentWriteSupport is tested as a bit mask: the file passes when any
                        // bit of its ContentType is also set on the model.
                        if (this._mediaContentDistributionEnabled ||
                            ((int)model.ContentWriteSupport & (int)multimediaFileElem.ContentType) != 0)
                        {
                            bool supportedFormat = false;

                            // Both sides are lower-cased before their extensions are compared. A
                            // supported-format string must therefore carry a dotted extension such
                            // as ".mp3" or "*.mp3", because a bare "mp3" has no extension and
                            // never matches.
                            string fileExtension = Path.GetExtension(multimediaFileElem.Source.ToLower());

                            foreach (string type in model.GetSupportedMultimediaFormats(multimediaFileElem.ContentType, Side.Phone))
                            {
                                if (fileExtension == Path.GetExtension(type.ToLower()))
                                {
                                    supportedFormat = true;
                                    break;
                                }
                            }

                            if (supportedFormat)
                            {
                                // Photo and any type not listed keep the All category; Music and
                                // Recording both map to Audio.
                                var categoryType = ContentCategoryType.All;

                                switch (multimediaFileElem.ContentType)
                                {
                                    case MultimediaContentType.Coupons:
                                        categoryType = ContentCategoryType.Coupons;
                                        break;
                                    case MultimediaContentType.Music:
                                        categoryType = ContentCategoryType.Audio;
                                        break;
                                    case MultimediaContentType.Video:
                                        categoryType = ContentCategoryType.Video;
                                        break;
                                    case MultimediaContentType.Recording:
                                        categoryType = ContentCategoryType.Audio;
                                        break;
                                    case MultimediaContentType.Photo:
                                        break;
                                }

                                // The path is <category dir>\<name>\<src>. The cast reads the name
                                // parsed from the element's "name" attribute by
                                // ContentFileElement, not MediaFileElement's own Name property.
                                string srcFilePath = Path.Combine(Path.Combine(_mcdContentPaths[categoryType], ((ContentFileElement)multimediaFileElem).Name), multimediaFileElem.Source);

                                // Validate that file size is not exceeding the the multimedia max size.
                                long maxSize = model.GetMultimediaMaxSize(multimediaFileElem.ContentType);

                                // A negative limit means no size limit for this type. Otherwise
                                // the file must exist and be no larger than the limit. Example:
                                // limit 5,000,000 and file 6,000,000 bytes, or a missing file
                                // (-1), skips the file.
                                if (maxSize >= 0)
                                {
                                    long fileSize = GetFileSize(srcFilePath);
                                    if (fileSize < 0 || fileSize > maxSize)
                                    {
                                        continue;
                                    }
                                }

                                // Media files are grouped in the pack by their content type.
                                var multimediaFiles = contentPack.MediaFiles.GetOrCreateValue(multimediaFileElem.ContentType);
                                // The last argument is MediaFileElement's own Name property, which
                                // hides the base Name and is not set by the constructor shown
                                // here.
                                multimediaFiles.Add(new ContentPackMediaFile(srcFilePath, multimediaFileElem.FileID, multimediaFileElem.URL,
                                    multimediaFileElem.ContentType, multimediaFileElem.Checksum, multimediaFileElem.DeliveryType, multimediaFileElem.Name));
                            }
                        }
                    }

                    // The ContentSection that matched takes precedence over any previous content pack price assignment
                    contentPack.Price = contentSection.Price;
                    // Every matching section overwrites Price and CoverImagePath, so the last
                    // matching section in document order decides the pack's price.
                    contentPack.CoverImagePath = FileUtilities.QualifyPath(basePath, this.CoverImagePath);
                }
            }

            // A pack that reports no content after all filtering gives null, so a model with
            // nothing to receive yields no pack.
            if (!contentPack.HasContent)
                return null;

            return contentPack;
        }

        /// <summary>
        /// One content element of the manifest: its match rules, the items it lists, an optional
        /// price, and a lookup built from the rules for per-model matching.
        /// </summary>
        public class ContentSection
        {
            public const string ElementName = "content";

            public string ContentId
            { private set; get; }

            public IList<MediaFileElement> MediaFiles
            { get { return mediaFiles; } }

            public IList<ApplicationElement> Applications
            { get { return applications; } }

            public IList<PRLElement> PRLs
            { get { return prls; } }

            public IList<FirmwareElement> Firmwares
            { get { return firmwares; } }

            public IList<MatchElement> Matches
            { get { return matches; } }

            private readonly IList<MatchElement> matches = new List<MatchElement>();
            private readonly IList<ApplicationElement> applications = new List<ApplicationElement>();
            private readonly IList<MediaFileElement> mediaFiles = new List<MediaFileElement>();
            private readonly IList<PRLElement> prls = new List<PRLElement>();
            private readonly IList<FirmwareElement> firmwares = new List<FirmwareElement>();

            private readonly string price;
            public const string ContentIdAttribute = "contentId";

            public string Price { get { return price; } }

            /// <summary>
            /// Maping between familyID and AutoPK of the phone model, to (matching) ContentSection instance.
            /// Please note, some familyIDs and autoPKs may contains only familyID. This is the case when the family include one model and there is no need to mention it in its autoPK.
            /// </summary>
            private Dictionary<int, Dictionary<int, MatchElement>> mappingFamilyIDToAutoPk = null;

            public ContentSection(XmlElement contentElement)
            {
                // ContentId defaults to an empty string and is handed to every media file of the
                // section.
                ContentId = contentElement.HasAttribute(ContentIdAttribute) ? contentElement.GetAttribute(ContentIdAttribute) : string.Empty;

                foreach (XmlElement matchElem in contentElement.SelectNodes(MatchElement.ElementName))
                    matches.Add(new MatchElement(matchElem));

                // The lookup must be built after all match rules are read; CheckMatch asserts that
                // it exists.
                BuildMatchCache();

                foreach (XmlElement mediaElem in contentElement.SelectNodes(MediaFileElement.ElementName))
                    mediaFiles.Add(new MediaFileElement(mediaElem, this.ContentId));

                foreach (XmlElement appElem in contentElement.SelectNodes(ApplicationElement.ElementName))
                    applications.Add(new ApplicationElement(appElem));

                foreach (XmlElement prlelem in contentElement.SelectNodes(PRLElement.ElementName))
                    prls.Add(new PRLElement(prlelem));

                foreach (XmlElement elem in contentElement.SelectNodes(FirmwareElement.ElementName))
                    firmwares.Add(new FirmwareElement(elem));

                // Price stays null when the section has no price element.
                var priceElement = (XmlElement)contentElement.SelectSingleNode("price");
                if (priceElement != null)
                    this.price = priceElement.InnerText;
            }

            /// <summary>
            /// Test if the content section match the given phone model.
            /// </summary>
            public bool CheckMatch(IPhoneModel model, ref MatchElement matchedRule)
            {
                // Trace.Assert reports a failure but does not stop execution, so a null cache
                // would still throw on the next line.
                System.Diagnostics.Trace.Assert(mappingFamilyIDToAutoPk != null, "CheckMatch: cache not builded.");

                // An empty lookup matches every model and leaves matchedRule unchanged. This
                // happens with no rules, or with rules that have no familyId.
                if (mappingFamilyIDToAutoPk.Count == 0)
                    return true;

                Dictionary<int, MatchElement> mapping;
                // A model must hit its FamilyID, and then either its AutoPk or a rule for that
                // family that has no autoPk.
                if (mappingFamilyIDToAutoPk.TryGetValue(model.Family.FamilyID, out mapping))
                {
                    MatchElement matchElement;
                    if (mapping.TryGetValue(model.AutoPk, out matchElement) ||
                        (matchElement = matches.FirstOrDefault(m => m.FamilyId == model.Family.FamilyID && m.AutoPk == null)) != null)
                    {
                        // A rule with an spg attribute also requires the model's SmartPhoneGroup,
                        // compared case-insensitively. Example: rule familyId 7, autoPk 42, spg
                        // "A" matches a 7/42 model in group "a" but not one in group "B".
                        if (matchElement.SmartPhoneGroup != null && !String.Equals(matchElement.SmartPhoneGroup, model.SmartPhoneGroup, StringComparison.OrdinalIgnoreCase))
                            return false;

                        matchedRule = matchElement;
                        return true;
                    }

                    return false;
                }

                return false;
            }

            /// <summary>
            /// Runs at most once; a second call returns at once because the map already exists.
            /// </summary>
            private void BuildMatchCache()
            {
                if (this.mappingFamilyIDToAutoPk != null)
                    return;

                this.mappingFamilyIDToAutoPk = new Dictionary<int, Dictionary<int, MatchElement>>(matches.Count);
                Dictionary<int, MatchElement> mapping;
                MatchElement element;

                foreach (MatchElement match in matches)
                {
                    // Rules without familyId are left out of the map and so play no part in
                    // CheckMatch.
                    if (match.FamilyId!=null)
                    {
                        if (!this.mappingFamilyIDToAutoPk.TryGetValue(match.FamilyId.Value, out mapping))
                        {
                            mapping = new Dictionary<int, MatchElement>();
                            this.mappingFamilyIDToAutoPk.Add(match.FamilyId.Value, mapping);
                        }

                        if (match.AutoPk != null)
                        {
                            // For duplicate familyId/autoPk pairs the first rule in document order
                            // wins, so a later duplicate's spg and minVersion are ignored.
                            if (!mapping.TryGetValue(match.AutoPk.Value, out element))
                                mapping.Add(match.AutoPk.Value, match);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Common base for app, PRL and firmware groupings; it reads the optional contentId and
        /// name attributes, each defaulting to an empty string.
        /// </summary>
        public class MultifileElement
        {
            public string ContentId { get; set; }
            public string Name { get; set; }

            public MultifileElement(XmlElement element)
            {
                ContentId = String.Empty;
                Name = String.Empty;

                if (element.HasAttribute("contentId"))
                {
                    ContentId = element.GetAttribute("contentId");
                }

                if (element.HasAttribute("name"))
                {
                    Name = element.GetAttribute("name");
                }
            }
        }

        public class ApplicationElement : MultifileElement
        {
            private const string XmlAttribute_Icon = "icon";
            private const string XmlAttribute_Url = "url";
            public const string ElementName = "app";

            public DeliveryMethod.DeliveryType DeliveryType
            { get; private set; }
            
            public string URL
            { get; protected set; }

            private readonly IList<ApplicationFileElement> appFiles = new List<ApplicationFileElement>();

            public ApplicationElement(XmlElement appElement)
                : base(appElement)
            {
                var methodStr = String.Empty;
                if (appElement.HasAttribute("DeliveryMethod"))
                {
                    methodStr = appElement.GetAttribute("DeliveryMethod");
                }

                // A missing DeliveryMethod attribute is passed on as an empty string for
                // DeliveryMethod to convert.
                DeliveryType = DeliveryMethod.ToDeliveryType(methodStr);
                
                URL = string.Empty;
                if (appElement.HasAttribute(XmlAttribute_Url))
                {
                    URL = appElement.GetAttribute(XmlAttribute_Url);
                }

                // IconPath starts empty and is not read from the element here.
                IconPath = string.Empty;
                foreach (XmlElement appFileElement in appElement.SelectNodes(ApplicationFileElement.ElementName))
                {
                    // Every file gets the app's name attribute, or an empty string when it is
                    // absent, which replaces any name the file element gives itself.
                    string parentName = appElement.GetAttribute("name");
                    ApplicationFileElement appFile = new ApplicationFileElement(parentName, appFileElement);
                    appFiles.Add(appFile);
                }
            }

            public IEnumerable<ApplicationFileElement> ApplicationFiles
            { get { return appFiles; } }

            public string IconPath { get; set; }
        }

        public class FirmwareElement : MultifileElement
        {
            public const string ElementName = "Firmware";

            private readonly IList<FirmwareFileElement> firmwareFiles =
                        new List<FirmwareFileElement>();
            
            public FirmwareElement(XmlElement firmwareElement)
                : base(firmwareElement)
            {
                // Firmware files are kept in document order, one object per firmwareFile child.
                foreach (XmlElement firmwareFileElement in firmwareElement.SelectNodes(FirmwareFileElement.ElementName))
                {
                    var firmwareFile = new FirmwareFileElement(firmwareFileElement);

                    firmwareFiles.Add(firmwareFile);
                }
            }

            public IEnumerable<FirmwareFileElement> FirmwareFiles
            { get { return firmwareFiles; } }
        }

        public class PRLElement : MultifileElement
        {
            public const string ElementName = "PRL";

            private readonly IList<PRLFileElement> prlFiles =
                        new List<PRLFileElement>();
            
            public PRLElement(XmlElement prlElement)
                : base(prlElement)
            {
                // PRL files are kept in document order, one object per prlFile child.
                foreach (XmlElement prlFileElement in prlElement.SelectNodes(PRLFileElement.ElementName))
                {
                    var prlFile = new PRLFileElement(prlFileElement);
                    prlFiles.Add(prlFile);
                }
            }

            public IEnumerable<PRLFileElement> PRLFiles
            { get { return prlFiles; } }
        }

        /// <summary>
        /// Shared parsing of the attributes every file element carries. Missing values default as
        /// follows: FileID and FileSize to 0, URL and Checksum to an empty string, Filename and
        /// Name to null.
        /// </summary>
        public class ContentFileElement
        {
            private const string XmlAttribute_Source = "src";
            private const string XmlAttribute_FileId = "fileId";
            private const string XmlAttribute_Url = "URL";
            private const string XmlAttribute_Checksum = "checksum";
            private const string XmlAttribute_Filename = "label";
            private const string XmlAttribute_Name = "name";
            private const string XmlAttribute_FileSize = "fileSize";

            public string Source { get; protected set; }

            public int FileID
            { get; protected set; }

            public string URL
            { get; protected set; }

            public string Checksum
            { get; protected set; }

            public string Filename { get; protected set; }

            public long FileSize { get; protected set; }

            public string Name { get; protected set; }

            public ContentFileElement(XmlElement element)
            {
                Source = element.GetAttribute(XmlAttribute_Source);

                int fileIDVal;
                // A missing or non-numeric fileId leaves FileID at 0.
                if (Int32.TryParse(element.GetAttribute(XmlAttribute_FileId), out fileIDVal))
                {
                    FileID = fileIDVal;
                }

                URL = string.Empty;
                if (element.HasAttribute(XmlAttribute_Url))
                {
                    URL = element.GetAttribute(XmlAttribute_Url);
                }

                Checksum = string.Empty;
                if (element.HasAttribute(XmlAttribute_Checksum))
                {
                    Checksum = element.GetAttribute(XmlAttribute_Checksum);
                }

                if (element.HasAttribute(XmlAttribute_Filename))
                {
                    Filename = element.GetAttribute(XmlAttribute_Filename);
                }

                if (element.HasAttribute(XmlAttribute_Name))
                {
                    Name = element.GetAttribute(XmlAttribute_Name);
                }

                if (element.HasAttribute(XmlAttribute_FileSize))
                {
                    long fileSize = 0;
                    // TryParse sets fileSize to 0 on failure, so an unparsable value gives 0, the
                    // same as a missing attribute.
                    long.TryParse(element.GetAttribute(XmlAttribute_FileSize), out fileSize);
                    FileSize = fileSize;
                }
            }
        }

        public class ApplicationFileElement : ContentFileElement
        {
            public const string ElementName = "appFile";

            public string Role { get; private set; }

            public string StartActivity { get; private set; }

            public ApplicationFileElement(string name, XmlElement element) : base(element)
            {
                // Overrides the name parsed by the base class with the parent app's name; role and
                // run become empty strings when absent.
                Name = name;
                Role = element.GetAttribute("role");
                StartActivity = element.GetAttribute("run");
            }
        }

        public class MediaFileElement : ContentFileElement
        {
            public MultimediaContentType ContentType { get; private set; }
            public const string ElementName = "mediaFile";
            public string ContentId { get; set; }
            /// <summary>
            /// Hides the base Name, so code holding a ContentFileElement reference reads the parsed
            /// "name" attribute and not this property.
            /// </summary>
            public new string Name { get; set; }
            public DeliveryMethod.DeliveryType DeliveryType { get; private set; }

            public MediaFileElement(XmlElement element, string contentId) : base(element)
            {
                if (element == null)
                    throw new ArgumentNullException("element");

                ContentId = contentId;
                try
                {
                    // Parsing ignores case. A missing or unknown contentType is turned into an
                    // XmlException, which aborts loading of the whole manifest.
                    ContentType = (MultimediaContentType)Enum.Parse(typeof(MultimediaContentType), element.GetAttribute("contentType"), true);
                }
                catch (ArgumentException e)
                {
                    throw new XmlException("Unknown content type.", e);
                }

                var methodStr = String.Empty;
                if (element.HasAttribute("DeliveryMethod"))
                {
                    methodStr = element.GetAttribute("DeliveryMethod");
                }

                DeliveryType = DeliveryMethod.ToDeliveryType(methodStr);
            }
        }

        public class PRLFileElement : ContentFileElement
        {
            public const string ElementName = "prlFile";

            public PRLFileElement(XmlElement element) : base(element)
            {
                if (element == null)
                { throw new ArgumentNullException("element"); }
            }
        }

        public class FirmwareFileElement : ContentFileElement
        {
            public const string ElementName = "firmwareFile";

            public int Order { get; private set; }

            /// <summary>
            /// Hides the base FileSize. Both are set from the same attribute, but this one is set
            /// only when parsing succeeds, so both end up 0 on bad input.
            /// </summary>
            public new long FileSize { get; private set; }

            public FirmwareFileElement(XmlElement element)
                : base(element)
            {
                if (element == null)
                    throw new ArgumentNullException("element");


                int orderNumber = 0;
                // A missing or non-numeric order leaves Order at 0.
                if (Int32.TryParse(element.GetAttribute("order"), out orderNumber))
                {
                    Order = orderNumber;
                }


                long fileSize = 0;
                if (long.TryParse(element.GetAttribute("fileSize"), out fileSize))
                {
                    FileSize = fileSize;
                }
            }
        }

        /// <summary>
        /// One match rule; every attribute is optional and unknown attributes are ignored.
        /// </summary>
        public class MatchElement
        {
            public const string ElementName = "match";

            public string Family { get; private set; }

            /// <summary>
            /// A new case-insensitive Wildcard is built on each read; the result is null when the
            /// rule has no family.
            /// </summary>
            public Wildcard FamilyWildcard
            {
                get
                {
                    if (Family == null)
                        return null;

                    return new Wildcard(Family, RegexOptions.IgnoreCase);
                }
            }

            public string Model { get; private set; }

            public int? FamilyId { get; private set; }
            public int? AutoPk { get; private set; }

            public Wildcard ModelWildcard
            {
                get
                {
                    if (Model == null)
                        return null;

                    return new Wildcard(Model, RegexOptions.IgnoreCase);
                }
            }

            public string SmartPhoneGroup { get; private set; }
            public string MinVersion { get; private set; }

            public MatchElement(XmlElement matchElement)
            {
                foreach (XmlAttribute attr in matchElement.Attributes)
                {
                    string value = attr.Value;
                    // An empty attribute value is treated the same as a missing one, e.g.
                    // familyId="" leaves FamilyId null.
                    if (value.Length == 0)
                        value = null;

                    switch (attr.LocalName)
                    {
                        case "family":
                            Family = value;
                            break;
                        case "model":
                            Model = value;
                            break;
                        case "familyId":
                            // Int32.Parse throws FormatException or OverflowException for a value
                            // that is not a valid integer, and this aborts loading of the
                            // manifest.
                            FamilyId = (value != null) ? Int32.Parse(value) : (int?)null;
                            break;
                        case "autoPk":
                            AutoPk = (value != null) ? Int32.Parse(value) : (int?)null;
                            break;
                        case "spg":
                            SmartPhoneGroup = value;
                            break;
                        case "minVersion":
                            MinVersion = value;
                            break;
                    }
                }
            }
        }
    }
}
