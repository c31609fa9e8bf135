using System;
using System.Collections.Generic;

namespace Exodus.Types
{
    /// <summary>
    /// The user's choices for one transfer: its type, both sides (phone, link, memory), the content
    /// to move, where backups go, and the content-pack files to install. The state machine fills it
    /// step by step; the transfer engine reads it.
    /// </summary>
    public class TransferSetup
    {
        public enum AppendPbMode
        {
            Overwrite,
            Append,
        }

        /// <summary>The PhoneDataLocation ids (GetIntID) of the backup locations.</summary>
        public enum PhoneDataLocationTypes
        {
            None = 0,
            Removable = 1,
            LocalDiskFolder = 2,
        }

        public TransferSetup()
        {
            Source = new TransferSideSetup();
            Target = new TransferSideSetup();
            SelectedPrefixChange = new Dictionary<char, string>();
            Applications = new List<ContentPackApplication>();
            PictureFiles = new List<ContentPackMediaFile>();
            RingtoneFiles = new List<ContentPackMediaFile>();
            AudioFiles = new List<ContentPackMediaFile>();
            VideoFiles = new List<ContentPackMediaFile>();
            TransferGUID = Guid.NewGuid();
        }

        public TransferType TransferType { get; set; }
        public TransferSideSetup Source { get; set; }
        public TransferSideSetup Target { get; set; }
        public PhoneDataLocation PhoneDataLocation { get; set; }
        public EMemoryContentMask ContentToTransfer { get; set; }
        public EMemoryContentMask TotalContentToTransfer { get; set; }
        public CopyMemoryMask TotalAttemptedMemoryMask { get; set; }
        public TransferStage TransferStage { get; set; }
        public RestoreStageType RestoreStageType { get; set; }
        public AppendPbMode AppendPb { get; set; }
        public string StoreAgentId { get; set; }
        public Dictionary<char, string> SelectedPrefixChange { get; private set; }
        public ulong SelectedMaintenanceTypes { get; set; }
        public bool PhoneAutoDetected { get; set; }
        public bool SkipImeiExtraction { get; set; }
        public bool CycleResultUserHasAborted { get; set; }
        public Guid TransferGUID { get; set; }
        public TimeSpan TransferDuration { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public HardwareType HardwareType { get; set; }
        public ApplicationSettings ApplicationSettings { get; set; }
        public UmeVersionSettings UmeVersionSettings { get; set; }
        public string mBiosDate;

        public IList<ContentPackApplication> Applications { get; private set; }
        public IList<ContentPackMediaFile> PictureFiles { get; private set; }
        public IList<ContentPackMediaFile> RingtoneFiles { get; private set; }
        public IList<ContentPackMediaFile> AudioFiles { get; private set; }
        public IList<ContentPackMediaFile> VideoFiles { get; private set; }

        public bool BothSidesUseSmartCardReader
        {
            get { return IsSmartCardReader(Source) && IsSmartCardReader(Target); }
        }

        public bool BothSidesUseMsActiveSync
        {
            get { return Source.UsesMsActiveSync && Target.UsesMsActiveSync; }
        }

        /// <summary>
        /// The setup of the side that a screen side names: the left, input or source side is the
        /// source; the right, output, destination or phone side is the target.
        /// </summary>
        public TransferSideSetup GetSide(Side side)
        {
            switch (side)
            {
                case Side.Target:
                case Side.Right:
                case Side.Output:
                case Side.Destination:
                case Side.Phone:
                    return Target;
                default:
                    return Source;
            }
        }

        public IPhoneModel GetCurrentModel(Side side)
        {
            return GetSide(side).Model;
        }

        public LinkInfo GetCurrentLink(Side side)
        {
            return GetSide(side).Link;
        }

        /// <summary>The list of content-pack media files of one media type.</summary>
        public IList<ContentPackMediaFile> GetFileListForContentType(MultimediaContentType contentType)
        {
            switch (contentType)
            {
                case MultimediaContentType.Picture:
                    return PictureFiles;
                case MultimediaContentType.Ringtone:
                    return RingtoneFiles;
                case MultimediaContentType.Audio:
                    return AudioFiles;
                default:
                    return VideoFiles;
            }
        }

        /// <summary>Forgets the content-pack applications and media files chosen so far.</summary>
        public void ClearContent()
        {
            Applications.Clear();
            PictureFiles.Clear();
            RingtoneFiles.Clear();
            AudioFiles.Clear();
            VideoFiles.Clear();
        }

        /// <summary>Adds the content and memories of this run to the totals attempted in the session.</summary>
        public void SetContentToTransferAsAttempted()
        {
            TotalContentToTransfer |= ContentToTransfer;
            TotalAttemptedMemoryMask |= Source.Memory;
        }

        private static bool IsSmartCardReader(TransferSideSetup side)
        {
            return side.Link != null && side.Link.LinkType == LinkType.SmartCardLink;
        }
    }

    /// <summary>
    /// One side of a transfer: the phone chosen or detected, its family and models container, the
    /// link (cable) and the memories used.
    /// </summary>
    public class TransferSideSetup
    {
        public IPhoneModel Model { get; set; }
        public IPhoneModelsContainer ModelsContainer { get; set; }
        public IPhoneFamily Family { get; set; }
        public LinkInfo Link { get; set; }
        public CopyMemoryMask Memory { get; set; }
        public PhoneFeatures PhoneFeatures { get; set; }
        public string Imei { get; set; }
        public string OperatorFilter { get; set; }
        public ImplementatorInfo DumpImplementator { get; set; }
        public string PnpDeviceId { get; set; }
        public string DeviceInterfacePath { get; set; }
        public bool UsesMsActiveSync { get; set; }

        /// <summary>The link the user chose last on this side.</summary>
        public LinkInfo SelectedLink { get; private set; }

        public void SaveSelectedLink(LinkInfo link)
        {
            SelectedLink = link;
            Link = link;
        }
    }

    /// <summary>Settings of the application that a transfer needs.</summary>
    public class ApplicationSettings
    {
        public SimReaderType SimReaderType { get; set; }
    }
}
