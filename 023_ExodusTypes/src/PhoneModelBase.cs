/*
 * Reads one phone model's settings through the abstract GetString and GetInt lookups and derives
 * its capabilities from them: names, connection links, memory types, readable and writable content
 * masks, multimedia formats and limits, and lists of dump and extraction implementors. Subclasses
 * supply the key lookups and the side, link and transfer state. This base class caches the raw
 * name, sort name, memory types, implementor lists and GUIDs, so the first read fixes each value
 * unless SetRawName or UpdateUnresolvedGuids replaces it. Content masks come from
 * GetSupportedContent, which tests every mask value and then adds calendar sub-flags, minus what
 * GetDisabledContentMask reports. Static flags, probed in the first constructor call and shared by
 * all instances, gate CheckPrerequisites and the serial and Bluetooth links.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using Zalvetor.Exodus.Utilities;
using log4net;
using Microsoft.Win32;
using Utilities;

namespace Exodus.Types
{
    /// <summary>
    /// Represents phone model as it was parsed from Products.txt
    /// </summary>
    [Serializable]
    public abstract class PhoneModelBase : IPhoneModel, IDisposable, IIdable
    {
        /// <summary>
        /// Static and shared by every model; null means the probe has not run yet. The first
        /// constructor call fills these and later instances reuse the stored answers.
        /// </summary>
        private static bool? _iPhoneSoftwareInstalled = null;
        private static bool? _userAcceptedLicenseAgreement = null;

        #region Private fields

        /// <summary>
        /// Read on every Links access, so changing them through the static setters at the end of
        /// the class affects every model's next Links or DefaultLink read.
        /// </summary>
        private static bool _btLinkEnabled = true;
        private static bool _serialLinkEnabled = true;

        #endregion

        #region constructors

        /// <summary>
        /// Stores the family, index and container used by the derived properties, and runs the two
        /// static probes if no earlier instance has run them.
        /// </summary>
        protected PhoneModelBase(IPhoneFamily family, int index, IPhoneModelsContainer container, bool isDefaultPhone)
        {
            _family = family;
            _index = index;
            _isImageInited = false;
            _container = container;
            _isDefaultPhone = isDefaultPhone;
            // Only the first constructed model pays for the registry probe; HasValue stays true
            // afterwards for the rest of the process.
            if (!_iPhoneSoftwareInstalled.HasValue)
            {
                _iPhoneSoftwareInstalled = IsiPhoneSoftwareInstalled();
            }

            if(!_userAcceptedLicenseAgreement.HasValue)
            {
                _userAcceptedLicenseAgreement = UserAcceptedLicenseAgreement();
            }
        }

        #endregion

        #region IPhoneModel Members

        /// <summary>
        /// Capability flags each subclass reports directly, as opposed to the ones this class
        /// derives from configuration keys.
        /// </summary>
        public abstract AppUploadSupportType AppUploadSupport { get; }
        public abstract bool MemoryDumpSupported { get; }
        public abstract bool FileDumpSupported { get; }
        public abstract bool ExtractPasswordsSupported { get; }
        #region Model data

        public int Index => _index;
        
        /// <summary>
        /// Requires an Auto_PK value: if GetInt returns null, .Value throws
        /// InvalidOperationException. GetIntID and GetIntKey inherit this requirement.
        /// </summary>
        public int AutoPk => GetInt("Auto_PK").Value;

        protected IPhoneFamily _family;
        protected int _index;

        protected Image _image;

        protected string _imageSource;
        protected bool _isImageInited;

        protected IPhoneModelsContainer _container;
        protected bool _isDefaultPhone;

        //from products.txt
        protected string _rawName;
        protected string _name4Sort;
        /// <summary>
        /// Set only as a side effect of the MemoryTypes getter, so it is meaningful only after
        /// MemoryTypes has been read at least once.
        /// </summary>
        private bool m_isMMMemoryTypeApproved = false;



        public string RawName
        {
            get
            {
                // Null marks "not loaded yet". A missing Name key is stored as an empty string, so
                // the lookup runs only once and later reads never return null.
                if (_rawName == null)
                {
                    _rawName = GetString("Name");
                    if(_rawName == null)
                    {
                        _rawName = String.Empty;
                    }
                }

                return _rawName;
            }
        }

        /// <summary>
        /// Family ShortName + ShortName from family
        /// </summary>
        public string Name
        {
            get
            {
                // Example: family ShortName "Foo" and model ShortName "X1" give "Foo X1"; an empty
                // family short name gives just "X1".
                string familyName = _family.ShortName;

                if (familyName.Length > 0)
                    return String.Format("{0} {1}", familyName, ShortName);

                return ShortName;
            }
        }

        //Name used for sorting
        public string Name4Sort
        {
            get
            {
                if (_name4Sort == null)
                {
                    // Cached the same way as RawName. The fallback to Name below is not cached and
                    // is rebuilt on each read.
                    _name4Sort = GetString("Name4Sort");
                    if(_name4Sort == null)
                    {
                        _name4Sort = string.Empty;
                    }
                }

                //if name4sort is empty string will return Name property
                if ( !String.IsNullOrEmpty(_name4Sort) )
                    return _name4Sort;

                return Name;
            }
        }

        public string DupName { get { return GetString("DupName"); } }

        /// <summary>
        /// Strips the first family nickname that prefixes RawName, ignoring case, and only when
        /// RawName is longer than the nickname. Example: nickname "foo" turns "Foo X1" into "X1"
        /// (one whitespace character skipped) and "FooX1" into "X1", while a RawName equal to "Foo"
        /// comes back unchanged. Nickname order matters because the first match wins.
        /// </summary>
        public string ShortName
        {
            get
            {
                string dupFamilyName = RawName;
                //remove family name
                foreach (string nick in _family.Nicknames)
                {
                    if (dupFamilyName.StartsWith(nick, StringComparison.OrdinalIgnoreCase) &&
                        dupFamilyName.Length > nick.Length)
                    {
                        if (Char.IsWhiteSpace(dupFamilyName[nick.Length]))
                            return dupFamilyName.Substring(nick.Length + 1);
                        else
                            return dupFamilyName.Substring(nick.Length);
                    }
                }
                return dupFamilyName;
            }
        }

        /// <summary>
        /// Like AutoPk, this needs the key to be present, or .Value throws.
        /// </summary>
        public ShowIn ShowIn => (ShowIn)GetInt("ShowIn").Value;

        public IPhoneFamily Family => _family;

        /// <summary>
        /// Recomputed on every read by testing each content type. Example bits: supported 0111 and
        /// disabled 0010 give 0101.
        /// </summary>
        public EMemoryContentMask ContentReadSupport => 
            (EMemoryContentMask)((int)GetSupportedContent(false) & (~(int)GetDisabledContentMask()));

        /// <summary>
        /// Same as ContentReadSupport, and additionally clears the picture, ringtone, audio and
        /// video bits, leaving only non-media content.
        /// </summary>
        public EMemoryContentMask ContentReadTextSupport =>
            (EMemoryContentMask)((int)GetSupportedContent(false) & (~(int)GetDisabledContentMask()) & (~(int)(EMemoryContentMask.ePicturesMask | EMemoryContentMask.eRingtonesMask |
                EMemoryContentMask.eAudioMask | EMemoryContentMask.eVideoMask)));

        public EMemoryContentMask ContentWriteSupport => 
            (EMemoryContentMask)((int)GetSupportedContent(true) & (~(int)GetDisabledContentMask()));

        /// <summary>
        /// Source maps to read support and Target to write support; any other side throws.
        /// </summary>
        public EMemoryContentMask GetContentMaskForSide(Side side)
        {
            switch (side)
            {
                case Side.Source:
                    return ContentReadSupport;
                case Side.Target:
                    return ContentWriteSupport;
                default:
                    throw new ArgumentOutOfRangeException("side");
            }
        }

        /// <summary>
        /// Builds the key from the type code and direction, e.g. Picture and Source give
        /// "MM_ImgReadFmtsSupp". The value is split on single spaces, so repeated spaces produce
        /// empty entries. A missing key gives an empty array.
        /// </summary>
        public string[] GetSupportedMultimediaFormats(MultimediaContentType contentType, Side side)
        {
            string dir;
            switch(side)
            {
                case Side.Source:
                    dir = "Read";
                    break;
                case Side.Target:
                    dir = "Write";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("side");
            }

            string ft;
            switch (contentType)
            {
                case MultimediaContentType.Picture:
                    ft = "Img";
                    break;
                case MultimediaContentType.Audio:
                    ft = "Aud";
                    break;
                case MultimediaContentType.Video:
                    ft = "Vid";
                    break;
                case MultimediaContentType.Ringtone:
                    ft = "Rng";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("contentType");
            }

            string key = String.Format("MM_{0}{1}FmtsSupp", ft, dir);
            string value = GetString(key);
            if (value == null)
                return new string[0];

            return value.Split(' ');
        }

        /// <summary>
        /// Reads only write limits, e.g. Video gives "MM_VidWriteMaxSize". Returns -1 both when the
        /// key is missing and when it does not parse as a long, such as "abc".
        /// </summary>
        public long GetMultimediaMaxSize(MultimediaContentType contentType)
        {
            string ft;
            switch (contentType)
            {
                case MultimediaContentType.Picture:
                    ft = "Img";
                    break;
                case MultimediaContentType.Audio:
                    ft = "Aud";
                    break;
                case MultimediaContentType.Video:
                    ft = "Vid";
                    break;
                case MultimediaContentType.Ringtone:
                    ft = "Rng";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("contentType");
            }

            string key = String.Format("MM_{0}WriteMaxSize", ft);
            string value = GetString(key);
            if (value == null)
                return -1;

            long size;
            if (!long.TryParse(value, out size))
                return -1;

            return size;
        }

        /// <summary>
        /// Also true when there are no Phone memory types at all, because the loop then finds
        /// nothing to reject.
        /// </summary>
        public bool HasOnlyExternalSimPhonebook
        {
            get
            {
                foreach (MemoryTypeField memoryTypeField in MemoryTypes)
                {
                    if ((memoryTypeField.Content == MemoryContentType.Phone) && (memoryTypeField.Storage != MemoryStorageType.ExternalSim))
                        return false;
                }

                return true;
            }
        }

        public bool HasMultimediaMemoryTypes
        {
            get
            {
                foreach (MemoryTypeField memoryTypeField in MemoryTypes)
                {
                    if (memoryTypeField.Content == MemoryContentType.Multimedia)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Built fresh on each read, in the fixed order USB, then cable, then Bluetooth.
        /// DefaultLink relies on this order when it picks the first entry.
        /// </summary>
        public LinkInfo[] Links
        {
            get
            {
                List<LinkInfo> links = new List<LinkInfo>();

                TipInfo tipInfo;

                string cblName = GetString("USB");
                if (cblName != null)
                {
                    string nameOfCable = GetString("USBName");
                    string description = GetString("USBText");
                    tipInfo = CableNameMapping.Map(LinkType.USB, nameOfCable);
                    links.Add(new LinkInfo(LinkType.USB, cblName, nameOfCable, description, tipInfo));
                }

                cblName = GetString("Cable");
                if (cblName != null)
                {
                    LinkType lnkType;
                    // The channel file name, compared without regard to case, decides the link
                    // type; any other name becomes Unknown but is still listed.
                    if (cblName.Equals("USIMChannel.dll", StringComparison.OrdinalIgnoreCase))
                        lnkType = LinkType.SimReader;
                    else if (cblName.Equals("SerialChannelGenesis.dll", StringComparison.OrdinalIgnoreCase))
                        lnkType = LinkType.Serial;
                    else
                        lnkType = LinkType.Unknown;

                    //if serial is disabled, we do not support serial link
                    if (_serialLinkEnabled || lnkType != LinkType.Serial)
                    {
                        // Cable name and description come from their own keys and may be null; the
                        // tip is looked up from the link type and that name.
                        string nameOfCable = GetString("CableName");
                        string description = GetString("CableText");
                        tipInfo = CableNameMapping.Map(lnkType, nameOfCable);
                        links.Add(new LinkInfo(lnkType, cblName, nameOfCable, description, tipInfo));
                    }
                }

                cblName = GetString("BlueTooth");
                // A Bluetooth entry carries no cable name and no tip, only the description text.
                if (_btLinkEnabled && (cblName != null))
                {
                    string description = GetString("BTText");
                    links.Add(new LinkInfo(LinkType.Bluetooth, cblName, null, description, null));
                }

                return links.ToArray();
            }

        }

        /// <summary>
        /// Each evaluation of Links rebuilds the list, so this property builds it up to twice. It
        /// yields LinkInfo.None when no link qualifies.
        /// </summary>
        public LinkInfo DefaultLink => (Links.Length > 0) ? Links[0] : LinkInfo.None;

        public string USB => GetString("USB");

        /// <summary>
        /// Two candidate file-system names, raw and full, each passed through
        /// Helpers.GetSafeFileName.
        /// </summary>
        public string[] FsNames => new string[] { Helpers.GetSafeFileName(RawName), Helpers.GetSafeFileName(Name) };

        public string SmartPhoneGroup => GetString("SPG");

        public string UsbCableName => GetString("USBName");

        /// <summary>
        /// Example: " EU, ,US " gives ["EU", "US"], because parts are trimmed and empty ones are
        /// dropped. A missing key gives an empty array.
        /// </summary>
        public string[] Regions
        {
            get
            {
                string regions = GetString("PhoneRegions");
                return regions != null ?
                    SplitCommaList(regions) :
                    new string[0];
            }
        }

        public string[] Operators
        {
            get
            {
                string operators = GetString("PhoneOperators");
                return operators != null ?
                    SplitCommaList(operators) :
                    new string[0];
            }
        }

        public bool IsMMMemoryTypeApproved
        {
            get { return m_isMMMemoryTypeApproved; }
        }

        /// <summary>
        /// Once non-null it is returned as-is. It is protected, so subclasses can see or replace
        /// the cached list.
        /// </summary>
        protected IEnumerable<MemoryTypeField> cachedMemoryTypes = null;
        /// <summary>
        /// Callers throughout the class treat a null result as an absent key.
        /// </summary>
        public abstract string GetString(string name);

        public abstract int? GetInt(string name);

        /// <summary>
        /// Get memory types from phone memory set
        /// </summary>
        public IEnumerable<MemoryTypeField> MemoryTypes
        {
            get
            {
                if (cachedMemoryTypes != null)
                {
                    return cachedMemoryTypes;
                }

                // Every exit path below stores a non-null result, so the key is parsed at most
                // once while the cache stays set.
                string memoryStr = GetString("MemoryType");

                // Reset before parsing so the flag reflects only this parse. The numeric branch
                // below never sets it.
                m_isMMMemoryTypeApproved = false;
                
                if (memoryStr == null)
                {
                    cachedMemoryTypes = new MemoryTypeField[0];
                    return cachedMemoryTypes;
                }

                List<MemoryTypeField> memoryTypes;

                int memMask;
                // A value that parses as an integer is treated as a legacy bitmask. Only its two
                // SIM bits are turned into Phone entries, and no access data is taken from it.
                if (Int32.TryParse(memoryStr, out memMask))
                {
                    memoryTypes = new List<MemoryTypeField>();

                    // convert old MemoryType mask to it's new equivalent
                    CopyMemoryMask copyMask = (CopyMemoryMask)memMask;

                    if ((copyMask & CopyMemoryMask.mtSimMask) != 0)
                        memoryTypes.Add(new MemoryTypeField(MemoryContentType.Phone, MemoryStorageType.InternalSim));

                    if ((copyMask & CopyMemoryMask.mtExternalSimMask) != 0)
                        memoryTypes.Add(new MemoryTypeField(MemoryContentType.Phone, MemoryStorageType.ExternalSim));
                }
                else
                {
                    // A comma-separated list of field descriptors. Any entry that makes
                    // MemoryTypeField.Parse throw FormatException is skipped, and the remaining
                    // entries keep their order.
                    string[] memoryTypeStrings = memoryStr.Split(',');

                    memoryTypes = new List<MemoryTypeField>(memoryTypeStrings.Length);

                    foreach (string memoryTypeStr in memoryTypeStrings)
                    {
                        try
                        {
                            MemoryTypeField memoryTypeField = MemoryTypeField.Parse(memoryTypeStr);
                            if (MemoryContentType.Multimedia == memoryTypeField.Content)
                            {
                                // Declaring any multimedia memory type switches
                                // IsMMMemorySupported from "assume supported" to checking actual
                                // read/write access.
                                m_isMMMemoryTypeApproved = true;
                            }
                            memoryTypes.Add(memoryTypeField);
                        }
                        catch (FormatException)
                        {
                        }
                    }
                }

                cachedMemoryTypes = memoryTypes;
                return cachedMemoryTypes;
            }
        }

        public override string ToString()
        {
            return RawName;
        }

        public int GetIntID()
        {
            return AutoPk;
        }

        public int GetIntKey()
        {
            return GetIntID();
        }

        #endregion

        public bool IsImageInited
        {
            get
            {
                return _isImageInited;
            }
            set
            {
                _isImageInited = value;
            }
        }

        /// <summary>
        /// Returns whatever SetImage last stored; both the image and the source are null until
        /// then.
        /// </summary>
        public Image GetImage(out string imageSource)
        {
            imageSource = _imageSource;
            return _image;
        }

        /// <summary>
        /// Also marks the image as initialised, which is the flag IsImageInited exposes.
        /// </summary>
        public void SetImage(Image image, string imageSource)
        {
            _imageSource = imageSource;
            _image = image;
            _isImageInited = true;
        }

        /// <summary>
        /// Only the four media masks have format lists, so other content types, or a file path with
        /// no dot, return false. Example: "clip.MP4" yields "MP4", which matches "*.mp4" in the
        /// list without regard to case.
        /// </summary>
        public bool IsMediaExtensionSupported(ContentPackMediaFile file, bool forWriting)
        {
            EMemoryContentMask contentMask = (EMemoryContentMask)file.ContentType;

            int extensionIndex = file.FullPath.LastIndexOf(".");
            if (extensionIndex < 0)
            {
                return false;
            }

            string fileExt = file.FullPath.Substring(extensionIndex + 1);

            string supportedFormats = String.Empty;
            switch (contentMask)
            {
                case EMemoryContentMask.ePicturesMask:
                    supportedFormats = GetString(forWriting ? "MM_ImgWriteFmtsSupp" : "MM_ImgReadFmtsSupp");
                    break;
                case EMemoryContentMask.eRingtonesMask:
                    supportedFormats = GetString(forWriting ? "MM_RngWriteFmtsSupp" : "MM_RngReadFmtsSupp");
                    break;
                case EMemoryContentMask.eAudioMask:
                    supportedFormats = GetString(forWriting ? "MM_AudWriteFmtsSupp" : "MM_AudReadFmtsSupp");
                    break;
                case EMemoryContentMask.eVideoMask:
                    supportedFormats = GetString(forWriting ? "MM_VidWriteFmtsSupp" : "MM_VidReadFmtsSupp");
                    break;
                default:
                    break;
            }

            if (String.IsNullOrEmpty(supportedFormats))
            {
                return false;
            }

            // The negative lookahead stops partial matches: extension "mp" does not match an entry
            // "*.mp4" because the next character is a word character.
            if (Regex.IsMatch(supportedFormats, @"\*\." + Regex.Escape(fileExt) + @"(?!\w)", RegexOptions.IgnoreCase))
            {
                return true;
            }

            return false;
        }

        public IPhoneModelsContainer ModelContainer => _container;

        public bool IsDefaultPhone => _isDefaultPhone;

        public string ExtraInfoImplementator => GetString("ExtraInfoImpl");

        /// <summary>
        /// Null until the matching property is first read; an empty list is still cached, so the
        /// keys are read only once.
        /// </summary>
        private IList<ImplementatorInfo> cachedMemoryDumpImplInfo = null;
        private IList<ImplementatorInfo> cachedFileDumpImplInfo = null;
        private IList<ImplementatorInfo> cachedExtractPasswordsImplInfo = null;

        /// <summary>
        /// Reads the unnumbered entry first, then numbered entries 1 to 9, stopping at the first
        /// gap. Example: MemDumpImpl, MemDumpImpl1 and MemDumpImpl2 present with MemDumpImpl3
        /// absent give three entries, and MemDumpImpl4 is ignored. A missing unnumbered entry does
        /// not stop the numbered scan.
        /// </summary>
        private IList<ImplementatorInfo> GetImplementatorsInfo(string prefix)
        {
            List<ImplementatorInfo>
result = new List<ImplementatorInfo>();

            AddImplementatorInfo(result, prefix, null);

            for (int i = 1; i < 10; i++)
            {
                if (!AddImplementatorInfo(result, prefix, i))
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false, adding nothing, when the Impl key is absent; that return ends the
        /// caller's loop. Key names follow one pattern, e.g. prefix "FileDump" with index 2 gives
        /// "FileDumpImpl2" and "FileDumpUSBName2".
        /// </summary>
        private bool AddImplementatorInfo(List<ImplementatorInfo> list, string prefix, int? index)
        {
            string name = index.HasValue ? prefix + "Impl" + index : prefix + "Impl";
            string nameValue = GetString(name);

            if (nameValue == null)
            {
                return false;
            }

            string USBCableNameValue = GetString("USBName");
            string CableNameValue = GetString("CableName");
            string theUsbCblNameName = index.HasValue ? prefix + "USBName" + index : prefix + "USBName";
            string theUsbCbleNameValue = GetString(theUsbCblNameName);
            // An empty or missing per-implementor cable name falls back to the model-wide USBName
            // or CableName value.
            if (string.IsNullOrEmpty(theUsbCbleNameValue))
            {
                theUsbCbleNameValue = USBCableNameValue; // if not found use default name (could be empty)
            }
            string theCblNameName = index.HasValue ? prefix + "CableName" + index : prefix + "CableName";
            string theCblNameValue = GetString(theCblNameName);
            if (string.IsNullOrEmpty(theCblNameValue))
            {
                theCblNameValue = CableNameValue; // if not found use default name (could be empty)
            }
            string zipAllowedName = index.HasValue ? prefix + "ZipAllowed" + index : prefix + "ZipAllowed";
            int? zipAllowedValue = GetInt(zipAllowedName);
            string moduleClassName = index.HasValue ? prefix + "ModuleClass" + index : prefix + "ModuleClass";
            string methodNameName = index.HasValue ? prefix + "MenuStr" + index : prefix + "MenuStr";
            string methodStrName = index.HasValue ? prefix + "Method" + index : prefix + "Method";
            string requiresHwName = index.HasValue ? prefix + "RequiresZalvetorHw" + index : prefix + "RequiresZalvetorHw";
            int? requiresHwValue = GetInt(requiresHwName);
            // Produces the same prefix-name-index pattern as the other keys; a null index adds
            // nothing.
            string noConnectCheckName = prefix + "NoConnectCheck" + (index.HasValue ? index.ToString() : string.Empty);
            int? noConnectCheckValue = GetInt(noConnectCheckName);

            // ZipAllowed defaults to 1 when its key is absent. The two hardware flags count any
            // non-zero value as true. ModuleClass stores the key name, and ModuleClassValue stores
            // its value.
            ImplementatorInfo
info = new ImplementatorInfo()
                      {
                          Name = name,
                          NameValue = nameValue,
                          DumpMethodName = GetString(methodNameName),
                          DumpMethodStr = GetString(methodStrName),
                          ModuleClass = moduleClassName,
                          ModuleClassValue = GetString(moduleClassName),
                          ZipAllowed = zipAllowedValue != null ? zipAllowedValue : 1,
                          USBCableName = theUsbCbleNameValue,
                          SerialCableName = theCblNameValue,
                          RequiresZalvetorHw = requiresHwValue.HasValue && requiresHwValue.Value != 0,
                          NoConnectCheck = noConnectCheckValue.HasValue && noConnectCheckValue.Value != 0
                      };

            list.Add(info);

            return true;
        }

        /// <summary>
        /// Each of these three properties caches its own prefix's list on first read.
        /// </summary>
        public IList<ImplementatorInfo> MemoryDumpImplInfo
        {
            get
            {
                if (cachedMemoryDumpImplInfo == null)
                {
                    cachedMemoryDumpImplInfo = GetImplementatorsInfo("MemDump");
                }

                return cachedMemoryDumpImplInfo;
            }
        }

        public IList<ImplementatorInfo> FileDumpImplInfo
        {
            get
            {
                if (cachedFileDumpImplInfo == null)
                {
                    cachedFileDumpImplInfo = GetImplementatorsInfo("FileDump");
                }

                return cachedFileDumpImplInfo;
            }
        }

        public IList<ImplementatorInfo> ExtractPasswordsImplInfo
        {
            get
            {
                if (cachedExtractPasswordsImplInfo == null)
                {
                    cachedExtractPasswordsImplInfo = GetImplementatorsInfo("ExtPassword");
                }

                return cachedExtractPasswordsImplInfo;
            }
        }

        public abstract LinkType SelectedLink
        {
            get;
            set;
        }

        public abstract Types.Side PhoneSide
        {
            get;
        }

        public abstract TransferType SelectedTransferType
        {
            get;
            set;
        }

        /// <summary>
        /// Only the exact value 1 counts, so 2 reads as false, unlike the implementor flags, which
        /// accept any non-zero value.
        /// </summary>
        public bool IsCDMA
        {
            get
            {
                int? IsCDMAVal = GetInt("IsCDMA");
                return (IsCDMAVal.HasValue && IsCDMAVal.Value == 1);
            }
        }

        public bool IsGSM
        {
            get
            {
                int? IsGSMVal = GetInt("IsGSM");
                return (IsGSMVal.HasValue && IsGSMVal.Value == 1);
            }
        }

        public bool GenericProfile
        {
            get
            {
                int? GenericProfileVal = GetInt("GenericProfile");
                return (GenericProfileVal.HasValue && GenericProfileVal.Value == 1);
            }
        }
        public int? AppendPbValue => GetInt("AppendPB");

        public string SpgValue => GetString("SPG");

        public string PbModuleClass => GetString("PBModuleClass");

        /// <summary>
        /// Expects day.month.year with three numeric parts. Empty parts are dropped, so "1..2.3"
        /// still yields three parts. An impossible combination, such as month 13, makes the
        /// DateTime constructor throw, and the catch turns that into null.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                string date = GetString("Date");
                if (string.IsNullOrEmpty(date))
                {
                    return null;
                }
                string[] dateParts = date.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                if (dateParts.Length != 3)
                {
                    return null;
                }

                int day;
                if (!Int32.TryParse(dateParts[0], out day))
                {
                    return null;
                }

                int month;
                if (!Int32.TryParse(dateParts[1], out month))
                {
                    return null;
                }

                int year;
                if (!Int32.TryParse(dateParts[2], out year))
                {
                    return null;
                }

                try
                {
                    return new DateTime(year, month, day);
                }
                catch (ArgumentOutOfRangeException)
                {
                    return null;
                }
            }
        }

        public bool SupportDiagnostics => GetString("DiagnosticsImpl") != null;

        /// <summary>
        /// Opens the local-machine hive in the view that matches the OS bitness and reports whether
        /// the device-support key exists. On 64-bit systems it looks under the WOW6432Node path.
        /// Errors from opening keys are not caught; finally only closes the base key.
        /// </summary>
        private static bool IsiPhoneSoftwareInstalled()
        {
            RegistryKey hklmKey = null;
            bool installed = false;
            bool is64Bit = Environment.Is64BitOperatingSystem;
            try
            {
                hklmKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, is64Bit ? RegistryView.Registry64 : RegistryView.Registry32);
                if(is64Bit)
                {
                    using (RegistryKey subKey = hklmKey.OpenSubKey("Software\\WOW6432Node\\Apple Inc.\\Apple Mobile Device Support"))
                    {
                        installed = subKey != null;
                    }
                }
                else
                {
                    using (RegistryKey subKey = hklmKey.OpenSubKey("Software\\Apple Inc.\\Apple Mobile Device Support"))
                    {
                        installed = subKey != null;
                    }
                }
            }
            finally
            {
                if (hklmKey != null)
                {
                    hklmKey.Close();
                }
            }

            return installed;
        }

        /// <summary>
        /// With no stored agreement state, acceptance is assumed. Otherwise only the
        /// AcceptedinLoader value counts as accepted.
        /// </summary>
        private static bool UserAcceptedLicenseAgreement()
        {
            if(RegistrySettings.iOSEULAState != null)
            {
                return RegistrySettings.iOSEULAState == RegistrySettings.iOSEULAStateVal.AcceptedinLoader;
            }

            return true;
        }

        /// <summary>
        /// Only the iPhoneDump family depends on the two static probe results, and it needs both to
        /// be true. Every other family passes.
        /// </summary>
        public bool CheckPrerequisites()
        {
            // if on this family type, we have 2 flags to check.
            if (_family.FamilyID == (int)IPhoneFamilyExtension.DefinedIPhoneFamilies.iPhoneDump)
            {
                return (_iPhoneSoftwareInstalled.HasValue && _iPhoneSoftwareInstalled.Value) && (_userAcceptedLicenseAgreement.HasValue && _userAcceptedLicenseAgreement.Value);
            }

            return true;
        }

        public PhoneExtractionType ExtractionType
        {
            get
            {
                // Dump families are treated as physical extraction and all others as logical;
                // IsLogicalPhone and IsPhysicalPhone are derived from this.
                if (!IPhoneFamilyExtension.IsDumpFamily(Family))
                {
                    return PhoneExtractionType.Logical;
                }
                else
                {
                    return PhoneExtractionType.Physical;
                }
            }
        }

        private IList<GuidData> _guidsCache = null;

        /// <summary>
        /// Filled on first read from GetGuidInfo. A null result is cached as an empty list. All()
        /// with a lambda that always returns true only serves as a loop that copies each entry.
        /// </summary>
        public IEnumerable<GuidData> Guids
        {
            get
            {
                if (_guidsCache != null)
                    return _guidsCache;

                _guidsCache = new List<GuidData>();

                var guidsNamesObjects = GetGuidInfo();
                if (guidsNamesObjects == null)
                    return _guidsCache;

                guidsNamesObjects.All(g =>
                {
                    _guidsCache.Add(new GuidData(g.Guid, g.Name));
                    return true;
                });
                return _guidsCache;
            }
        }

        public abstract GuidData[] GetGuidInfo();

        public abstract bool NoOneContentTypeSupported(Side side);

        public abstract bool IsMultimediaSupported(Side side);

        public abstract void UpdateHardwareType();
        /// <summary>
        /// Its bits are cleared from every public content mask after support is computed.
        /// </summary>
        protected abstract EMemoryContentMask GetDisabledContentMask();

        public abstract void Dispose();

        public bool IsLogicalPhone => ExtractionType == PhoneExtractionType.Logical;


        public bool IsPhysicalPhone => ExtractionType == PhoneExtractionType.Physical;

        public abstract string[] GetStrings(string parameterName);

        #endregion

        /// <summary>
        /// Trims each comma-separated part and drops parts that are empty after trimming.
        /// </summary>
        private static string[] SplitCommaList(string str)
        {
            string[] parts = str.Split(',');
            List<string> result = new List<string>(parts.Length);
            foreach (string part in parts)
            {
                string res = part.Trim();
                if (res.Length != 0)
                {
                    result.Add(res);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Lists the configuration keys that can hold an implementor for a content type. At least
        /// one must have a value before IsContentTypeSupported continues. Unlisted masks return
        /// null, which means unsupported.
        /// </summary>
        private static List<string> GetImplementationParametersForContentType(EMemoryContentMask contentType, bool forWriting)
        {
            switch (contentType)
            {
                case EMemoryContentMask.ePhonebookMask:
                    return new List<string>(new string[] { (forWriting ? "ImplementatorWrite" : "ImplementatorRead"), "Implementator" });
                case EMemoryContentMask.eSmsMask:
                case EMemoryContentMask.eMmsMask:
                case EMemoryContentMask.eEmailMask:
                case EMemoryContentMask.eInstantMessageMask:
                    {
                        var list = new List<string>();
                        for (int i = 0; i < 10; i++)
                        {
                            // The "d1" format sets only a minimum width, so i + 1 = 10 gives
                            // "MsgImpl10" and the list covers slots 1 to 10.
                            list.Add(String.Format("MsgImpl{0:d1}", i + 1));
                        }
                        if (contentType == EMemoryContentMask.eSmsMask)
                        {
                            list.Add(forWriting ? "SmsImplWrite" : "SmsImplRead");
                            list.Add("SmsImpl");
                        }
                        return list;
                    }
                case EMemoryContentMask.eCalendarOnlyMask:
                case EMemoryContentMask.eCalendarNotesMask:
                case EMemoryContentMask.eCalendarToDoMask:
                    return new List<string>(new string[] { "CalendarImpl" });
                case EMemoryContentMask.ePicturesMask:
                case EMemoryContentMask.eRingtonesMask:
                case EMemoryContentMask.eAudioMask:
                case EMemoryContentMask.eVideoMask:
                    return new List<string>(new string[] { (forWriting ? "MeImplWrite" : "MeImplRead"), "MeImpl" });
                case EMemoryContentMask.eCallLogsMask:
                case EMemoryContentMask.eBrowsingDataMask:
                case EMemoryContentMask.eUserDictionaryMask:
                    return new List<string>(new string[] { "ExtraInfoImpl" });
                case EMemoryContentMask.eDataBasesMask:
                    return new List<string>(new string[] { "DataBaseImpl" });

            }
            return null;
        }

        /// <summary>
        /// A missing key is neither explicitly enabled nor explicitly disabled; only a present
        /// value is tested by the predicate.
        /// </summary>
        private bool IsExplicitlyEnabled(string parameterName)
        {
            return MeetsCondition(parameterName, value => value != 0);
        }

        private bool IsExplicitlyDisabled(string parameterName)
        {
            return MeetsCondition(parameterName, value => value == 0);
        }

        private bool MeetsCondition(string parameter, Predicate<int> predicate)
        {
            int? value = GetInt(parameter);
            return value.HasValue && predicate(value.Value);
        }

        /// <summary>
        /// Maps the slot key to its type list, e.g. "MsgImpl3" to "MsgType3". A missing list means
        /// nothing is disabled. Otherwise the type must appear plain or with the direction suffix.
        /// Example: with "SMS,MMS:R", reading MMS finds "MMS:R" and is allowed, while writing MMS
        /// finds nothing and is disabled. Parts are not trimmed.
        /// </summary>
        private bool IsMessageTypeDisabled(string parameter, bool write, string implName)
        {
            string allowedTypes = GetString(implName.Replace("MsgImpl", "MsgType"));
            if (allowedTypes == null)
            {
                return false;
            }
            string[] parts = allowedTypes.Split(',');
            return Array.IndexOf(parts, parameter) == -1 && Array.IndexOf(parts, parameter + (write ? ":W" : ":R")) == -1;
        }

        /// <summary>
        /// Requires both ExtraInfoImpl and EITypes to be set. Matching is by substring, and the
        /// suffix appended is the opposite direction, which marks the type as limited to that
        /// direction. Example: with "CLOG:R", reading is allowed, while writing finds "CLOG:R" and
        /// is refused.
        /// </summary>
        private bool IsExtraInfoTypeSupported(string type, bool write)
        {
            if (String.IsNullOrEmpty(GetString("ExtraInfoImpl")))
            {
                return false;
            }

            string allowedTypes = GetString("EITypes");
            if (String.IsNullOrEmpty(allowedTypes))
            {
                return false;
            }

            bool readAllowed = (allowedTypes.IndexOf(type) != -1);

            type += write ? ":R" : ":W";
            bool accessRestricted = (-1 != allowedTypes.IndexOf(type));

            // a restriction suffix on the type takes precedence over read permission
            // otherwise use read access permission
            return accessRestricted ? false : readAllowed;
        }

        /// <summary>
        /// A null content or storage matches anything. Access matches when any bit of the requested
        /// mask is present.
        /// </summary>
        private bool MemoryTypesContain(MemoryContentType? content, MemoryStorageType? storage, MemoryAccessMask access)
        {
            foreach (MemoryTypeField memoryTypeField in MemoryTypes)
            {
                if ((memoryTypeField.Access & access) != 0)
                {
                    if (content == null || memoryTypeField.Content == content.Value)
                    {
                        if (storage == null || memoryTypeField.Storage == storage.Value)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// First discards implementor keys without values and returns false if none remain, then
        /// applies the per-type rule below. Calendar masks always return false here because
        /// SupportedCalendarContent decides them separately.
        /// </summary>
        private bool IsContentTypeSupported(EMemoryContentMask contentType, bool forWriting)
        {
            List<string> implementationParameters = GetImplementationParametersForContentType(contentType, forWriting);
            if (implementationParameters == null)
            {
                return false;
            }

            implementationParameters.RemoveAll(value => String.IsNullOrEmpty(GetString(value)));
            if (implementationParameters.Count == 0)
            {
                return false;
            }

            switch (contentType)
            {
                case EMemoryContentMask.ePhonebookMask:
                    // A phonebook needs a Phone memory type with the requested access, and
                    // PBReadSupp or PBWriteSupp must not be set to 0. A missing key does not block
                    // it.
                    return MemoryTypesContain(MemoryContentType.Phone, null, forWriting ? MemoryAccessMask.Write : MemoryAccessMask.Read)
                    && !IsExplicitlyDisabled(forWriting ? "PBWriteSupp" : "PBReadSupp");
                case EMemoryContentMask.eSmsMask:
                    foreach (string implName in implementationParameters)
                    {
                        // SMS qualifies through any message slot that allows SMS, or through
                        // SmsImpl, SmsImplRead or SmsImplWrite (all start with "SmsImpl") unless
                        // SmsReadSupp or SmsWriteSupp is 0.
                        if (implName.StartsWith("MsgImpl") && !IsMessageTypeDisabled("SMS", forWriting, implName))
                            return true;

                        if (implName.StartsWith("SmsImpl") && !IsExplicitlyDisabled(forWriting ? "SmsWriteSupp" : "SmsReadSupp"))
                            return true;
                    }
                    return false;
                case EMemoryContentMask.eMmsMask:
                    // For MMS, email and IM the surviving keys are all MsgImpl slots, because the
                    // SMS-only keys are added just for SMS.
                    foreach (string implName in implementationParameters)
                    {
                        if (!IsMessageTypeDisabled("MMS", forWriting, implName))
                            return true;
                    }
                    return false;
                case EMemoryContentMask.eEmailMask:
                    foreach (string implName in implementationParameters)
                    {
                        if (!IsMessageTypeDisabled("EMAIL", forWriting, implName))
                            return true;
                    }
                    return false;
                case EMemoryContentMask.eInstantMessageMask:
                    foreach (string implName in implementationParameters)
                    {
                        if (!IsMessageTypeDisabled("IM", forWriting, implName))
                            return true;
                    }
                    return false;
                case EMemoryContentMask.eCalendarOnlyMask:
                case EMemoryContentMask.eCalendarNotesMask:
                case EMemoryContentMask.eCalendarToDoMask:
                    return false;
                case EMemoryContentMask.ePicturesMask:
                    // Media types also need a non-empty format list for the direction;
                    // IsMediaExtensionSupported checks those same keys.
                    return IsMMMemorySupported(forWriting) && !String.IsNullOrEmpty(GetString(forWriting ? "MM_ImgWriteFmtsSupp" : "MM_ImgReadFmtsSupp"));
                case EMemoryContentMask.eRingtonesMask:
                    return IsMMMemorySupported(forWriting) && !String.IsNullOrEmpty(GetString(forWriting ? "MM_RngWriteFmtsSupp" : "MM_RngReadFmtsSupp"));
                case EMemoryContentMask.eAudioMask:
                    return IsMMMemorySupported(forWriting) && !String.IsNullOrEmpty(GetString(forWriting ? "MM_AudWriteFmtsSupp" : "MM_AudReadFmtsSupp"));
                case EMemoryContentMask.eVideoMask:
                    return IsMMMemorySupported(forWriting) && !String.IsNullOrEmpty(GetString(forWriting ? "MM_VidWriteFmtsSupp" : "MM_VidReadFmtsSupp"));
                case EMemoryContentMask.eCallLogsMask:
                    return IsExtraInfoTypeSupported("CLOG", forWriting);
                case EMemoryContentMask.eBrowsingDataMask:
                    return IsExtraInfoTypeSupported("BRDAT", forWriting);
                case EMemoryContentMask.eUserDictionaryMask:
                    return IsExtraInfoTypeSupported("UDICT", forWriting);
                case EMemoryContentMask.eDataBasesMask:
                    // Reaching here already means DataBaseImpl has a value, which is the only
                    // condition for database support.
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Reading MemoryTypes first makes sure the approval flag has been computed. If no
        /// multimedia memory type was declared, media is treated as supported; otherwise a
        /// multimedia entry with the requested access is required.
        /// </summary>
        private bool IsMMMemorySupported(bool forWriting)
        {
            IEnumerable<MemoryTypeField> memoryTypes = MemoryTypes;
            if (!m_isMMMemoryTypeApproved)
            {
                return true;
            }
            return MemoryTypesContain(MemoryContentType.Multimedia, null, forWriting ? MemoryAccessMask.Write : MemoryAccessMask.Read);
        }

        /// <summary>
        /// Tests each value the enum defines and ORs in the supported ones. Values without an
        /// implementor key list are rejected early because of the null list.
        /// </summary>
        private EMemoryContentMask GetSupportedContent(bool forWriting)
        {
            EMemoryContentMask result = EMemoryContentMask.eNone;
            foreach (EMemoryContentMask value in Enum.GetValues(typeof(EMemoryContentMask)))
            {
                if (IsContentTypeSupported(value, forWriting))
                {
                    result |= value;
                }
            }
            result |= SupportedCalendarContent(forWriting);
            return result;
        }

        /// <summary>
        /// CalendarReadSupp or CalendarWriteSupp set to 0 disables all calendar content. An
        /// implementor without CalendarContent gives the whole eCalendarMask. Otherwise the letters
        /// E, N and T enable events, notes and to-dos, and a letter followed by the opposite
        /// direction suffix limits it to that direction.
        /// </summary>
        private EMemoryContentMask SupportedCalendarContent(bool forWriting)
        {
            EMemoryContentMask result = EMemoryContentMask.eNone;
            if (IsExplicitlyDisabled(forWriting ? "CalendarWriteSupp" : "CalendarReadSupp"))
            {
                return EMemoryContentMask.eNone;
            }

            string implName = GetString("CalendarImpl");
            string calendarContent = GetString("CalendarContent");
            if (!String.IsNullOrEmpty(implName) && String.IsNullOrEmpty(calendarContent))
            {
                result = EMemoryContentMask.eCalendarMask;
            }

            if (!String.IsNullOrEmpty(implName) && !String.IsNullOrEmpty(calendarContent))
            {
                string[] supportSignFlags = new string[3];

                // Example: CalendarContent "E,NR,T" when writing: "ER" is absent and E is present,
                // so events are included; "NR" is present, so notes are excluded; to-dos are
                // included. When reading, all three are included.
                if (forWriting)
                {
                    supportSignFlags[0] = "ER";
                    supportSignFlags[1] = "NR";
                    supportSignFlags[2] = "TR";
                }
                else
                {
                    supportSignFlags[0] = "EW";
                    supportSignFlags[1] = "NW";
                    supportSignFlags[2] = "TW";
                }

                if ((-1 == calendarContent.IndexOf(supportSignFlags[0])) && (calendarContent.IndexOf("E") != -1))
                {
                    result |= EMemoryContentMask.eCalendarOnlyMask;
                }

                if ((-1 == calendarContent.IndexOf(supportSignFlags[1])) && (calendarContent.IndexOf("N") != -1))
                {
                    result |= EMemoryContentMask.eCalendarNotesMask;
                }

                if ((-1 == calendarContent.IndexOf(supportSignFlags[2])) && (calendarContent.IndexOf("T") != -1))
                {
                    result |= EMemoryContentMask.eCalendarToDoMask;
                }
            }

            return result;
        }
        /// <summary>
        /// Replaces the cached raw name. ShortName, Name, FsNames and ToString are computed from
        /// RawName on each read, so they follow the new value at once.
        /// </summary>
        public void SetRawName(string altName)
        {
            _rawName = altName;
        }

        /// <summary>
        /// Replaces the GUID cache with a new list holding the given entries, so later Guids reads
        /// return these instead of calling GetGuidInfo.
        /// </summary>
        public void UpdateUnresolvedGuids(IEnumerable<GuidData> guids)
        {
            _guidsCache = new List<GuidData>(guids);
        }

        /// <summary>
        /// Static setters with no getter; they change link availability for every model instance at
        /// once.
        /// </summary>
        public static bool BTLinkEnabled { set { _btLinkEnabled = value; } }

        public static bool SerialLinkEnabled { set { _serialLinkEnabled = value; } }
    }
}
