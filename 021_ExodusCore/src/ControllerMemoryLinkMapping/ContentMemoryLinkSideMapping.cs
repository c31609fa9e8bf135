/*
 * Builds, for one side of a transfer, the list of link, memory type and content type combinations
 * the side can handle, and reports readiness through ReadyChanged whenever IsReadyToLoad is set.
 * GetContentTypesPerLinqAndMemoryType picks the path. The destination of a phone-to-backup
 * transfer and the source of a restore get one placeholder entry. Every other case walks the
 * model's links and the available memory types. That walk temporarily rewrites the shared
 * TransferSideSetup and the model's SelectedLink so that memoryLogic and IsContentSupportedOnSide
 * evaluate each combination, then restores them. memoryLogic must be assigned before that path
 * runs, and SharedData supplies the content types to test.
 */
using System.Collections.Generic;
using Exodus.Connector;
using Exodus.Core.States.Select_Device.StateLogic;
using Exodus.Types;
using log4net;
using System;

namespace Exodus.Core.ControllerMemoryLinkMapping
{
    /// <summary>
    /// This class represents mapping between all possible content types and memory link combinations for a specific side
    /// combined with the side setup ready indication
    /// </summary>
    public class ContentMemoryLinkSideMapping
    {
        private readonly ILog _log = LogManager.GetLogger("ContentMemoryLinkSideMapping");
        /// <summary>
        /// Not set by the constructor. If it is still null, the phone path throws on the first
        /// link, logs the error and returns an empty list.
        /// </summary>
        public IMemoryStateLogic memoryLogic;

        public ContentMemoryLinkSideMapping(Side side, TransferSetup transferSetup)
        {
            this._transferSetup = transferSetup;
            Side = side;
        }

        /// <summary>
        /// Shared setup whose entry for this side is rewritten during enumeration and restored
        /// afterwards, so other holders of it briefly see intermediate values.
        /// </summary>
        private TransferSetup _transferSetup;

        /// <summary>
        /// Gets or sets the side.
        /// </summary>
        /// <value>The side.</value>
        public Side Side
        {
            // The getter is private, so only this class can read the side.
            private get; set;
        }

        public event ReadyChangedDelegate ReadyChanged;
        public delegate void ReadyChangedDelegate(object sender, SideMappingReadyChangedEventArgs eventArgs);

        private bool _isReadyToLoad;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is ready to load.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is ready to load; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadyToLoad
        {
            get
            {
                return _isReadyToLoad;
            }
            set
            {
                // Every assignment raises ReadyChanged, even when the value does not change; the
                // event args carry this side and the new value.
                _isReadyToLoad = value;

                if(ReadyChanged != null)
                    ReadyChanged(this, new SideMappingReadyChangedEventArgs(Side, value));
            }
        }

        /// <summary>
        /// Get fake memory types for Backup/Restore cases
        /// </summary>
        /// <param name="sharedData"></param>
        /// <returns></returns>
        private List<ContentMemoryLinkRelation> GetFakeContentTypesForBackupRestore(SharedData sharedData)
        {
            var memoryTypeToContentTypeDict = new List<ContentMemoryLinkRelation>();
            _log.Debug("GetFakeContentTypesForBackupRestore is saving data");
            // Placeholder link Mm and memory None. The content is the OR of every existing content
            // type, so PhoneBook and Music yield a single entry with PhoneBook|Music; an empty
            // sequence yields one entry with None.
            var fakeMemoryType = CopyMemoryMask.None;
            var fakeLinkType = LinkType.Mm;
            var contentType = EMemoryContentMask.None;
            foreach (EMemoryContentMask tmpContentType in sharedData.ExistingContentTypeMask)
                contentType |= tmpContentType;
            memoryTypeToContentTypeDict.Add(new ContentMemoryLinkRelation(fakeLinkType, fakeMemoryType, contentType, Side));
            return memoryTypeToContentTypeDict;
        }
        
        /// <summary>
        /// Get Content types for Phone to Phone cases
        /// </summary>
        /// <param name="sharedData"></param>
        /// <returns></returns>
        private List<ContentMemoryLinkRelation> GetContentTypesFromPhoneToPhone(SharedData sharedData)
        {
            // GetSide may return null. The ternary turns that into a null model, so the model
            // check below also covers a missing setup.
            TransferSideSetup transferSideSetupExtracted = _transferSetup.GetSide(Side);
            var memoryTypeToContentTypeDict = new List<ContentMemoryLinkRelation>();
            IPhoneModel mySelectedModel = transferSideSetupExtracted != null ? transferSideSetupExtracted.Model : null;
            if (mySelectedModel == null)
            {
                _log.Error("GetContentTypesFromPhoneToPhone Error: selectedModel is null");
                return memoryTypeToContentTypeDict;
            }
            if (transferSideSetupExtracted == null)
            {
                _log.Error("GetContentTypesFromPhoneToPhone Error: transferSideSetup is null");
                return memoryTypeToContentTypeDict;
            }
            // The current memory and link are saved here and put back in the finally block, so the
            // caller's selection survives the enumeration.
            CopyMemoryMask currentMemoryType = transferSideSetupExtracted.Memory;
            LinkInfo currentLink = transferSideSetupExtracted.Link;
            _log.Debug(string.Format("SelectedModel = {0}, Selected Memory Types = {1}", 
                mySelectedModel, 
                transferSideSetupExtracted.Memory
            ));
            try
            {
                // Used by IsContentSupportedOnSide only as a fallback when the side's setup has no
                // model.
                IPhoneModel dstPhone = TransferManager.GetMediaPhone(_transferSetup);
                foreach (LinkInfo link in _transferSetup.GetSide(Side).Model.Links)
                {
                    // The link is selected on both the model and the setup before
                    // PreprocessMemoryTypes runs, so the memory mask it returns belongs to this
                    // link.
                    mySelectedModel.SelectedLink = link.LinkType;
                    transferSideSetupExtracted.Link = link;
                    CopyMemoryMask memoryType = this.memoryLogic.PreprocessMemoryTypes();

                    // Only Mm, Internet and Usb links go through AssureMmPhoneSelected, which may
                    // adjust the mask.
                    if (link.LinkType == LinkType.Mm || link.LinkType == LinkType.Internet || link.LinkType == LinkType.Usb)
                    {
                        memoryType = this.memoryLogic.AssureMmPhoneSelected(transferSideSetupExtracted, memoryType);
                    }
                    // Each available memory type is intersected with the link's mask, giving one
                    // entry per non-empty intersection. A mask that overlaps two available types
                    // produces two entries for the same link.
                    foreach (CopyMemoryMask availableMemoryType in Exodus.Core.States.Select_Device.StateLogic.MemoryStateLogic.AvailableMemoryTypes)
                    {
                        var supportedMemoryType = availableMemoryType & memoryType;
                        if (supportedMemoryType != CopyMemoryMask.None)
                        {
                            // Memory is set to this single memory type so that the phonebook and
                            // multimedia memory checks in IsContentSupportedOnSide test this
                            // combination.
                            transferSideSetupExtracted.Memory = supportedMemoryType;
                            EMemoryContentMask supportedContentType = EMemoryContentMask.None;

                            foreach (EMemoryContentMask tmpContentType in sharedData.ExistingContentTypeMask)
                            {
                                bool contentSupported = IsContentSupportedOnSide(tmpContentType, dstPhone);
                                _log.DebugFormat(
                                    "GetContentTypesPerLinqAndMemoryType: selected model: {0}, selected link: {1}, " +
                                    "selected memory: {2}, current content type: {3}, is content type supported: {4}",
                                    mySelectedModel, mySelectedModel.SelectedLink, transferSideSetupExtracted.Memory,
                                    tmpContentType, contentSupported);

                                if (contentSupported)
                                {
                                    supportedContentType |= tmpContentType;
                                }
                            }
                            // The entry is added even when no content type passed, in which case
                            // its content is None.
                            memoryTypeToContentTypeDict.Add(new ContentMemoryLinkRelation(link.LinkType, supportedMemoryType, supportedContentType, Side));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception ends the enumeration; the list keeps the entries gathered before
                // the failure.
                _log.Error("Error recieved on GetContentTypesFromPhoneToPhone. Error: " + exception);
            }
            finally
            {
                // Runs whether or not the loop finished. mySelectedModel is non-null here, because
                // the null case returned before the try.
                mySelectedModel.SelectedLink = currentLink.LinkType;
                transferSideSetupExtracted.Memory = currentMemoryType;
                transferSideSetupExtracted.Link = currentLink;
            }
            return memoryTypeToContentTypeDict;
        }

        /// <summary>
        /// Generates Memory Type Link Type and Content Type dictionary
        /// </summary>
        /// <param name="sharedData"></param>
        internal List<ContentMemoryLinkRelation> GetContentTypesPerLinqAndMemoryType(SharedData sharedData)
        {
            var memoryTypeToContentTypeDict = new List<ContentMemoryLinkRelation>();
            // && binds tighter than ||, so this reads as a backup destination, or else a restore
            // source.
            if (_transferSetup.TransferType == TransferType.PhoneToBackup && Side == Side.Destination ||
                _transferSetup.TransferType == TransferType.RestoreToPhone && Side == Side.Source)
            {
                memoryTypeToContentTypeDict = GetFakeContentTypesForBackupRestore(sharedData);
            }
            else
            {
                memoryTypeToContentTypeDict = GetContentTypesFromPhoneToPhone(sharedData);
            }
            return memoryTypeToContentTypeDict;
        }

        /// <summary>
        /// Returns true when neither the side nor phoneModel has a model. Otherwise the content
        /// must be in the model's mask for this side and must pass the exceptions below. The side's
        /// setup is dereferenced directly, so it must exist.
        /// </summary>
        public bool IsContentSupportedOnSide(EMemoryContentMask contentType, IPhoneModel phoneModel)
        {
            TransferSideSetup transferSideSetup = _transferSetup.GetSide(Side);
            IPhoneModel model = transferSideSetup.Model;

            // True when the fallback model is used; the USB and phonebook-memory rules are then
            // skipped.
            bool onlyPhoneMasBody = false;
            if (model == null)
            {
                onlyPhoneMasBody = true;
                model = phoneModel;
            }
            if (model == null)
                return true;

            EMemoryContentMask maskForSide = model.GetContentMaskForSide(Side);
            _log.Debug("model.GetContentMaskForSide = " + maskForSide + ", side = " + Side);

            // For example, PhoneBook is rejected here if the side's mask lacks the PhoneBook bit.
            if ((maskForSide & contentType) == EMemoryContentMask.None)
                return false;

            // Exceptions:
            if (contentType == EMemoryContentMask.PhoneBook && model.HasOnlyExternalSimPhonebook && transferSideSetup.Link.LinkType != LinkType.FullFileSystem)
                return false;

            if(!onlyPhoneMasBody)
            {
                if (contentType == EMemoryContentMask.No3parties &&
                    transferSideSetup.Link.LinkType == LinkType.Usb)
                {
                    return false;
                }

                // The phonebook also needs the selected memory to include a DestinationIfNecessary
                // or InternalMemoryMask bit.
                if (EMemoryContentMask.PhoneBook == contentType && (transferSideSetup.Memory & (CopyMemoryMask.DestinationIfNecessary | CopyMemoryMask.InternalMemoryMask)) == 0)
                    return false;
            }

            // Support Multimedia - but only if phone memory can be selected                 
            if (contentType == (contentType & (EMemoryContentMask.PhotoAndVideo | EMemoryContentMask.TwitterAndFacebook | EMemoryContentMask.Music | EMemoryContentMask.WindowsMediaShared)) &&
                model.HasMultimediaMemoryTypes && (transferSideSetup.Memory & (CopyMemoryMask.Mms | CopyMemoryMask.VirtualSdCard | CopyMemoryMask.VirtualExval)) == 0)
                return false; // Can't transfer item without moving to external

            return true;
        }
    }

    /// <summary>
    /// Carries the content types that both mapping paths enumerate. ExistingContentTypeMask must be
    /// set before mapping, since neither path checks it for null.
    /// </summary>
    public class SharedData
    {
        public SharedData()
        {
        }

        public IEnumerable<EMemoryContentMask> ExistingContentTypeMask { get; set; }
    }
}
