/*
 * Declares the contracts for a phone family, a phone model and a container of models. A model
 * points to its Family and its ModelContainer, and a container lists its PhoneModels and names a
 * DefaultModel, so callers can move between the three through these properties. Besides catalogue
 * data, a model holds mutable state: the selected link, the selected transfer type and an image
 * slot. Models implement IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Exodus.Types
{
    public interface IPhoneFamily
    {
        int FamilyID { get; }
        Guid FGuid { get; }
        string Name { get; }
        string FsName { get; }
        string ShortName { get; }
        string[] Nicknames { get; }
        string TableName { get; }
        ShowIn ShowIn { get; }
        bool EraseSupported { get; }
        bool UploadAppSupported { get; }
        bool MemoryDumpSupported { get; }
        bool FileDumpSupported { get; }
        bool ExtractPasswordsSupported { get; }
    }

    public interface IPhoneModel : IDisposable
    {
        IPhoneFamily Family { get; }
        int AutoPk { get; }
        string RawName { get; }
        string Name { get; }
        string DupName { get; }
        string ShortName { get; }
        string[] FsNames { get; }
        ShowIn ShowIn { get; }
        int Index { get; }
        string Name4Sort { get; }
        string[] Operators { get; }
        string[] Regions { get; }
        LinkInfo[] Links { get; }
        LinkInfo DefaultLink { get; }
        string USB { get; }
        AppUploadSupportType AppUploadSupport { get; }
        /// <summary>
        /// The content mask is asked for one Side at a time, while ContentReadSupport and
        /// ContentWriteSupport give separate read and write masks.
        /// </summary>
        EMemoryContentMask GetContentMaskForSide(Side side);
        EMemoryContentMask ContentReadSupport { get; }
        EMemoryContentMask ContentWriteSupport { get; }
        string[] GetSupportedMultimediaFormats(MultimediaContentType contentType, Side side);
        long GetMultimediaMaxSize(MultimediaContentType contentType);
        bool HasMultimediaMemoryTypes { get; }
        bool HasOnlyExternalSimPhonebook { get; }
        IEnumerable<MemoryTypeField> MemoryTypes { get; }
        bool IsMMMemoryTypeApproved { get; }
        string SmartPhoneGroup { get; }
        string UsbCableName { get; }
        /// <summary>
        /// Looks up parameters by name; GetInt returns int?, so callers must handle null.
        /// </summary>
        int? GetInt(string parameterName);
        string GetString(string parameterName);
        string[] GetStrings(string parameterName);
        GuidData[] GetGuidInfo();
        bool IsMediaExtensionSupported(ContentPackMediaFile file, bool forWriting);
        /// <summary>
        /// SelectedLink and SelectedTransferType have setters, so a model carries its current
        /// selection alongside its fixed data.
        /// </summary>
        LinkType SelectedLink { get; set; }
        Side PhoneSide { get; }
        TransferType SelectedTransferType { get; set; }
        /// <summary>
        /// GetImage, SetImage and IsImageInited make up one image slot, in which the image travels
        /// with a source string that comes back through the out parameter.
        /// </summary>
        Image GetImage(out string imageSource);
        bool IsImageInited { get; set; }
        void SetImage(Image image, string imageSource);
        IPhoneModelsContainer ModelContainer { get; }
        bool IsDefaultPhone { get; }
        string ExtraInfoImplementator { get; }
        IList<ImplementatorInfo> MemoryDumpImplInfo { get; }
        IList<ImplementatorInfo> FileDumpImplInfo { get; }
        IList<ImplementatorInfo> ExtractPasswordsImplInfo { get; }
        bool MemoryDumpSupported { get; }
        bool FileDumpSupported { get; }
        bool ExtractPasswordsSupported { get; }
        int? AppendPbValue { get; }
        string SpgValue { get; }
        string PbModuleClass { get; }
        DateTime? Date { get; }
        bool SupportDiagnostics { get; }
        bool IsCDMA { get; }
        bool IsGSM { get; }
        bool NoOneContentTypeSupported(Side side);
        bool IsMultimediaSupported(Side side);
        void UpdateHardwareType();
        bool CheckPrerequisites();
        bool GenericProfile { get; }
        PhoneExtractionType ExtractionType { get; }
        IEnumerable<GuidData> Guids { get; }
        bool IsLogicalPhone { get; }
        bool IsPhysicalPhone { get; }
        /// <summary>
        /// SetRawName and UpdateUnresolvedGuids are the mutators for the name and the Guids data.
        /// </summary>
        void SetRawName(string altName);
        void UpdateUnresolvedGuids(IEnumerable<GuidData> guids);
    }

    /// <summary>
    /// Groups models under one name and repeats the model's image-slot pattern as GetPhoneImage and
    /// SetPhoneImage.
    /// </summary>
    public interface IPhoneModelsContainer
    {
        string Name { get; }
        string Name4Sort { get; }
        string FamilyDisplayName { get; }
        IPhoneModel DefaultModel { get; }
        /// <summary>
        /// The setter lets the whole list be replaced.
        /// </summary>
        IList<IPhoneModel> PhoneModels { get; set; }

        Image GetPhoneImage(out string imageSource);
        bool IsImageInited { get; set; }
        void SetPhoneImage(Image image, string imageSource);
        void SetName(string altName);
    }
}
