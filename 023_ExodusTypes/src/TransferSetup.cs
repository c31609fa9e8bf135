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
            PictureFiles = new List<ContentPackFile>();
            RingtoneFiles = new List<ContentPackFile>();
            AudioFiles = new List<ContentPackFile>();
            VideoFiles = new List<ContentPackFile>();
            TotalContentToTransfer = new Dictionary<EMemoryContentMask, ContentTypeTransferStatus>();
            TransferGUID = Guid.NewGuid();
            TransferInitTime = DateTime.Now;
        }

        public TransferType TransferType { get; set; }
        public TransferSideSetup Source { get; set; }
        public TransferSideSetup Target { get; set; }
        public PhoneDataLocation PhoneDataLocation { get; set; }
        public EMemoryContentMask ContentToTransfer { get; set; }
        /// <summary>The content types chosen in this session and whether each was tried yet.</summary>
        public Dictionary<EMemoryContentMask, ContentTypeTransferStatus> TotalContentToTransfer { get; private set; }
        /// <summary>The content types chosen, with their descriptions, for the transfer page.</summary>
        public IEnumerable<ContentTypeCheckBoxIdentifier> ContentToTransferFullData { get; set; }
        /// <summary>The content types that the report lists.</summary>
        public EMemoryContentMask ReportedContentTypes { get; set; }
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
        public DateTime TransferInitTime { get; set; }
        /// <summary>Where a format conversion writes the converted backup.</summary>
        public PhoneDataLocation DiskToUsbRestoreLocation { get; set; }
        public ToolDescriptor SelectedToolDescriptor { get; set; }
        public TimeSpan TransferDuration { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public HardwareType HardwareType { get; set; }
        public ApplicationSettings ApplicationSettings { get; set; }
        public UmeVersionSettings UmeVersionSettings { get; set; }
        public string mBiosDate;

        public IList<ContentPackApplication> Applications { get; private set; }
        public IList<ContentPackFile> PictureFiles { get; private set; }
        public IList<ContentPackFile> RingtoneFiles { get; private set; }
        public IList<ContentPackFile> AudioFiles { get; private set; }
        public IList<ContentPackFile> VideoFiles { get; private set; }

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
                case Side.Output:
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
        public IList<ContentPackFile> GetFileListForContentType(MultimediaContentType contentType)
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
            foreach (var entry in TotalContentToTransfer)
            {
                if ((entry.Key & ContentToTransfer) != 0)
                {
                    entry.Value.HasBeenAttemptedTransfer = true;
                }
            }
            TotalAttemptedMemoryMask |= Source.Memory;
        }

        /// <summary>The folder this transaction writes its data to (the instance folder of its
        /// PhoneDataLocation); null before a location is chosen.</summary>
        public string GetTransactionTargetFullPath()
        {
            return PhoneDataLocation == null ? null : PhoneDataLocation.Path;
        }

        /// <summary>The report file of this transaction, in its target folder; null before a
        /// location is chosen.</summary>
        public string GetTransactionTargetReportFileName()
        {
            string targetPath = GetTransactionTargetFullPath();
            return targetPath == null ? null : System.IO.Path.Combine(targetPath, TransactionReportFileName);
        }

        private const string TransactionReportFileName = "Report.xml";

        /// <summary>The main choices of the transfer as a JSON object, for the log.</summary>
        public string ToJSON()
        {
            return string.Format("{{\"TransferType\":\"{0}\",\"TransferStage\":\"{1}\",\"TransferGUID\":\"{2}\",\"Source\":{3},\"Target\":{4},\"ContentToTransfer\":\"{5}\",\"PhoneDataLocation\":\"{6}\"}}",
                TransferType, TransferStage, TransferGUID, Source.ToJSON(), Target.ToJSON(), ContentToTransfer,
                PhoneDataLocation == null ? null : PhoneDataLocation.Path.Replace("\\", "\\\\"));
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
        public string Region { get; set; }

        /// <summary>The link the user chose last on this side.</summary>
        public LinkInfo SelectedLink { get; private set; }

        public void SaveSelectedLink(LinkInfo link)
        {
            SelectedLink = link;
            Link = link;
        }

        /// <summary>Chooses the model's first link of the type; with none, no link.</summary>
        public void SaveSelectedLink(LinkType linkType)
        {
            LinkInfo link = LinkInfo.None;
            if (Model != null && Model.Links != null)
            {
                foreach (LinkInfo modelLink in Model.Links)
                {
                    if (modelLink.LinkType == linkType)
                    {
                        link = modelLink;
                        break;
                    }
                }
            }
            SaveSelectedLink(link);
        }

        /// <summary>Changes the cable of the link (LinkInfo is a value, so Link.CableName cannot be set in place).</summary>
        public void SetCableName(string cableName)
        {
            LinkInfo link = Link;
            link.CableName = cableName;
            Link = link;
        }

        /// <summary>Changes the adapter tip of the link; null clears it.</summary>
        public void SetCableTip(TipInfo tipInfo)
        {
            LinkInfo link = Link;
            link.TipName = tipInfo == null ? null : tipInfo.Name;
            link.TipCable = tipInfo == null ? null : tipInfo.NewCable.ToString();
            link.TipColor = tipInfo == null ? null : tipInfo.Color.ToString();
            Link = link;
        }

        internal string ToJSON()
        {
            return string.Format("{{\"Model\":\"{0}\",\"Link\":\"{1}\",\"Memory\":\"{2}\",\"PhoneFeatures\":\"{3}\"}}",
                Model == null ? null : Model.Name, Link.LinkType, Memory, PhoneFeatures);
        }
    }

    /// <summary>Settings of the application that a transfer needs.</summary>
    public class ApplicationSettings
    {
        public SimReaderType SimReaderType { get; set; }
    }
}
