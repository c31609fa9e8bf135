/*
 * Drives a UI state where the user picks which content types to transfer. On entry, unless the
 * user came back with Back, it filters a fixed ordered list of content types by disabled masks and
 * subclass hooks. It also opens a media phone for MC2SD and SD2MC transfers, and on retail builds
 * it collects the source memory types. With predefined parameters it makes the selection itself.
 * GetAllowedContentAndMemoryTypes builds and caches a descriptor with a per-type Enabled flag, and
 * SetUserSelection needs that descriptor before it writes the chosen mask, phonebook append mode
 * and per-type status entries into the shared TransferSetup. On exit the media phone is disposed,
 * and the transfer totals are cleared unless the exit trigger was Next.
 */
namespace Exodus.Core.States
{
	using System;
	using System.Collections.Generic;
	using Zalvetor.Exodus.Utilities;
	using Exodus.Types;
    using Helpers;
    using ControllerMemoryLinkMapping;
    using System.Linq;

    public abstract class StateSelectContentTypesBase : StateWithUi
	{
        #region Fields

        /// <summary>
        /// Fixed display order of every content type the state can offer. It is filled once in the
        /// constructor and is also published unfiltered as the existing content type mask on each
        /// context reset.
        /// </summary>
        protected readonly IList<EMemoryContentMask> _availableOrderedContentMasks;
        /// <summary>
        /// Rebuilt by ConfigureContentTypesEnabled4Transfer on each entry that is not a Back
        /// return. It keeps the order of _availableOrderedContentMasks and drops hidden or
        /// subclass-rejected types. PopulateSourceMemoryTypes and GetCurrentContentTypes both
        /// iterate it, so they need such an entry to have run first.
        /// </summary>
        protected IList<ContentTypeCheckBoxIdentifier> _availableOrderedContentMasksExcludingDisabled;
        /// <summary>
        /// Cached result of GetAllowedContentAndMemoryTypes, where null means not yet computed. It
        /// is reset to null only on a non-Back entry, so returning with Back keeps the earlier
        /// Enabled flags. SetUserSelection throws while it is null.
        /// </summary>
        protected ContentTypesDescriptor? _ContentTypesDescriptor;

        /// <summary>
        /// Set only for MC2SD and SD2MC transfers and disposed in OnStateExit.
        /// ProcessCurrentContentType passes it to the side mapping checks, where it is null for
        /// every other transfer type.
        /// </summary>
        protected IPhoneModel _media;

        protected readonly Func<EMemoryContentMask, string> _getLocalizedName;
        protected readonly Func<EMemoryContentMask> _getDisabledContentMask;
        protected readonly Func<EMemoryContentMask> _getDisabledMemoryContentMaskWeb;
        protected readonly Func<TransferSetup, IPhoneModel> _getMediaPhone;
        protected readonly PredefinedParams _predefinedParams;
        protected readonly Func<string, string, uint, uint> _getDWORD;

        /// <summary>
        /// True only when the target phone supports append and the EnableOverwriteInSyncPhone
        /// configuration value is nonzero. In that case AppendPb stays Overwrite until the UI sets
        /// it through the AppendPb property.
        /// </summary>
        private bool _userHasToSelectAppenOverwritePB;

        #endregion

        #region Properties

        /// <summary>
        /// Refilled on entry only when the mapping controller reports a retail build; otherwise it
        /// keeps its earlier contents, or stays empty.
        /// </summary>
        public IList<CopyMemoryMask> SourceMemoryTypes { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The delegates and predefined params are stored as given without null checks. Only
        /// _getLocalizedName is tested for null where it is called.
        /// </summary>
        protected StateSelectContentTypesBase(StateSelectContentTypesBaseCreationData constructionData) : base(constructionData)
        {
            _getLocalizedName = constructionData.GetLocalizedName;
            _getDisabledContentMask = constructionData.GetDisabledContentMask;
            _getDisabledMemoryContentMaskWeb = constructionData.GetDisabledMemoryContentMaskWeb;
            _getMediaPhone = constructionData.GetMediaPhone;
            _predefinedParams = constructionData.PredefinedParams;
            _getDWORD = constructionData.GetDWORD;

            _availableOrderedContentMasks = new List<EMemoryContentMask>()
                {
                    EMemoryContentMask.PHONEBOOK,
                    EMemoryContentMask.CALL_HISTORY,
                    EMemoryContentMask.SMS,
                    EMemoryContentMask.EMAIL,
                    EMemoryContentMask.MMS,
                    EMemoryContentMask.CALENDAR,
                    EMemoryContentMask.TASKS,
                    EMemoryContentMask.IMAGES,
                    EMemoryContentMask.AUDIO,
                    EMemoryContentMask.VIDEO,
                    EMemoryContentMask.PDF,
                };

            SourceMemoryTypes = new List<CopyMemoryMask>();
            Context.PostReset -= OnContextReset; // we don't want to get double notification.
            Context.PostReset += OnContextReset;
        }

        /// <summary>
        /// Publishes the full ordered list, not the filtered one, so the shared data lists every
        /// type this state knows about.
        /// </summary>
        private void OnContextReset(object sender, EventArgs eventArgs)
        {
            Context.ContentMemoryLinkMappingController.SideSharedData.ExistingContentTypeMask = _availableOrderedContentMasks;
        }

        #endregion

        #region Operations

        public abstract void ContentTypesSelected();

        /// <summary>
        /// The order matters: the filtered list must be rebuilt before PopulateSourceMemoryTypes
        /// reads it, and _media must be set before the predefined path builds the descriptor, which
        /// uses _media in ProcessCurrentContentType.
        /// </summary>
        public override void OnStateEntry()
        {
            base.OnStateEntry();

            // On a Back return the cached descriptor and the filtered list survive, so the earlier
            // Enabled results are reused instead of recomputed.
            if (!Context.BackPressed)
            {
                _ContentTypesDescriptor = null;

                ConfigureContentTypesEnabled4Transfer();
            }

            // Cleared first so that any transfer type other than MC2SD or SD2MC leaves it null.
            // The previous phone was already disposed and nulled by OnStateExit.
            _media = null;

            var transferSetup = Context.TransferSetup;
            switch (transferSetup.TransferType)
            {
                case TransferType.MC2SD:
                case TransferType.SD2MC:
                    _media = _getMediaPhone(transferSetup);
                    break;
            }

            if (Context.ContentMemoryLinkMappingController.IsRetailTB)
            {
                PopulateSourceMemoryTypes();
            }

            // With predefined params the selection is committed at once and ContentTypesSelected
            // runs without user input.
            if (_predefinedParams.AreUsed)
                OnStateEntryWithPredefinedParams();
        }

        /// <summary>
        /// Walks UnitedMemoryMasks in order and keeps a mask when the source reports it as
        /// supported and at least one filtered content type is supported on the source in that
        /// memory. Example: if SIMCARD passes the bit test but IsAnyMemoryTypeSupported is false
        /// for every listed type, SIMCARD is left out.
        /// </summary>
        private void PopulateSourceMemoryTypes()
        {
            SourceMemoryTypes.Clear();

            CopyMemoryMask SourceMemoryMask = Context.ContentMemoryLinkMappingController.GetSupportedMemoryTypes(Side.Source);

            foreach (var mask in UnitedMemoryMasks)
            {
                if ((SourceMemoryMask & mask) != 0)
                {
                    var noDisableds = _availableOrderedContentMasksExcludingDisabled.Any(chkBoxId =>
                        Context.ContentMemoryLinkMappingController.IsAnyMemoryTypeSupported(Side.Source, mask, chkBoxId.ContentType));

                    if (noDisableds)
                        SourceMemoryTypes.Add(mask);
                }
            }
        }

        /// <summary>
        /// Keeps only the enabled descriptor entries whose type shares a bit with the requested
        /// mask, then commits them. Example: a request of PHONEBOOK|SMS with SMS disabled selects
        /// only PHONEBOOK. If nothing matches, SetUserSelection throws
        /// NoContentTypeSelectedException.
        /// </summary>
        protected virtual void OnStateEntryWithPredefinedParams()
        {
            var requestedContentTypes = _predefinedParams.PredefinedTypes();

            // Allowed before StateEntered because predefined params are in use, and it must run
            // before SetUserSelection, which requires the cached descriptor.
            var info = GetAllowedContentAndMemoryTypes();

            var contentTypes = info.ContentTypes.Where(contentTypeDescriptor => contentTypeDescriptor.Enabled
                && (contentTypeDescriptor.ContentType & requestedContentTypes) > 0)
                .Select(contentTypeDescriptor => contentTypeDescriptor.ContentType);

            SetUserSelection(contentTypes);
			
            ContentTypesSelected();
        }

        public override void OnStateExit()
        {
            if (_media != null)
            {
                _media.Dispose();
                _media = null;
            }
			
			// Leaving by any trigger other than Next drops what SetSelection recorded, so a later
			// pass does not see stale totals.
			if (Context.LastFireType != TriggerTypes.Next)
			{
				Context.TransferSetup.TotalContentToTransfer.Clear();
				Context.TransferSetup.TotalAttemptedMemoryMask = 0;
			}
			
            // The base exit runs last, after the media phone and the totals have been handled.
            base.OnStateExit();
        }
        #endregion

        #region Content methods

        /// <summary>
        /// Merges two disabled masks and keeps each ordered type whose bits are all visible and
        /// which the subclass accepts. Only MC2SD or SD2MC transfers with a web data location add
        /// the web-specific disabled mask.
        /// </summary>
        private void ConfigureContentTypesEnabled4Transfer()
        {
            EMemoryContentMask disabledMask = EMemoryContentMask.NONE;

            TransferSetup transferSetup = Context.TransferSetup;
            switch (transferSetup.TransferType)
            {
                case TransferType.MC2SD:
                case TransferType.SD2MC:
                    if (transferSetup.PhoneDataLocation is WebPhoneDataLocation)
                    {
                        disabledMask = _getDisabledMemoryContentMaskWeb();
                    }
                    break;
            }

            EMemoryContentMask disabledContentHelper = _getDisabledContentMask();
			EMemoryContentMask disabledContentMask = disabledMask | disabledContentHelper;
            // The visible mask is every bit not in the disabled mask. Example: disabled SMS|MMS
            // leaves every bit set except those two.
            EMemoryContentMask visibleContentMask = (EMemoryContentMask)~(int)disabledContentMask;
            
            this._availableOrderedContentMasksExcludingDisabled = new List<ContentTypeCheckBoxIdentifier>();
            
            foreach (EMemoryContentMask availableContentMask in _availableOrderedContentMasks)
            {
                // A type is kept only if all of its bits are visible, so a multi-bit mask with
                // even one disabled bit is dropped.
                if ((visibleContentMask & availableContentMask) != availableContentMask)
                    continue;
                
                if (!IsContentEnabled4Transfer(availableContentMask))
                    continue;

                // Subclasses can fill extra checkbox properties here; the default sets only
                // ContentType and LocalizedText.
                ContentTypeCheckBoxIdentifier contentTypeCheckBoxIdentifier = InitContentTypeCheckBoxIdentifier(availableContentMask);

                this._availableOrderedContentMasksExcludingDisabled.Add(contentTypeCheckBoxIdentifier);
            }
        }
        
        #region Method for inherited class override

        /// <summary>
        /// This method should return false if content should not appears in GUI
        /// It's the first and only check to filter out content types
        /// </summary>
        protected virtual bool IsContentEnabled4Transfer(EMemoryContentMask availableContentMask)
        {
            // The default keeps every type that passed the visibility test.
            return true;
        }

        /// <summary>
        /// This method can initialize content specific properties
        /// Default implementation sets the specified mask and gets the localized text
        /// </summary>
        protected virtual ContentTypeCheckBoxIdentifier InitContentTypeCheckBoxIdentifier(EMemoryContentMask availableContentMask)
        {
            var contentTypeCheckBoxIdentifier = new ContentTypeCheckBoxIdentifier()
                {
                    ContentType = availableContentMask
                };
            
            // A null delegate leaves LocalizedText unset instead of failing.
            if (_getLocalizedName != null)
                contentTypeCheckBoxIdentifier.LocalizedText = _getLocalizedName(availableContentMask);

            return contentTypeCheckBoxIdentifier;
        }

        #endregion

        /// <summary>
        /// For BACKUPFLASHRESTORE, Source and Target are swapped while each type is checked, so the
        /// side checks run with reversed roles. The finally block swaps them back even if a check
        /// throws, which leaves TransferSetup as it was.
        /// </summary>
        private List<ContentTypeCheckBoxIdentifier> GetCurrentContentTypes()
        {
            try
            {
                SwapSrouceAndTargetForBackupFlashRestore();

                var returnContentTypesDescriptor = new List<ContentTypeCheckBoxIdentifier>();
                foreach (var checkBoxIdentifier in this._availableOrderedContentMasksExcludingDisabled)
                {
                    var checkBoxIdentifierClone = checkBoxIdentifier;
                                        
                    // Passed by ref so an override can change or replace the entry that is added
                    // to the result.
                    ProcessCurrentContentType(ref checkBoxIdentifierClone);
                                    
                    returnContentTypesDescriptor.Add(checkBoxIdentifierClone);
                }
                
                return returnContentTypesDescriptor;
            }
            finally
            {
                SwapSrouceAndTargetForBackupFlashRestore();
            }
        }
		
        /// <summary>
        /// Starts each entry enabled. On retail builds a single controller check decides; otherwise
        /// the source and target mappings must both support the type, given _media. Each type left
        /// enabled is ORed into ReportedContentTypes, which this method only adds to.
        /// </summary>
        protected virtual void ProcessCurrentContentType(ref ContentTypeCheckBoxIdentifier checkBoxIdentifierClone)
        {
			checkBoxIdentifierClone.Enabled = true;

			var transferSetup = Context.TransferSetup;
			var buildSupportCaller = Context.ContentMemoryLinkMappingController;

            // this is being used to determine whether disable in transfer
            if (buildSupportCaller.IsRetailTB)
            {
                // one side only
                if (!buildSupportCaller.IsContentTypeSupportedForTransfer(checkBoxIdentifierClone.ContentType))
                    checkBoxIdentifierClone.Enabled = false;
            }
            // two sides
            else if (!buildSupportCaller.SourceMapping.IsContentSupportedOnSide(checkBoxIdentifierClone.ContentType, _media)
                        || !buildSupportCaller.TargetMapping.IsContentSupportedOnSide(checkBoxIdentifierClone.ContentType, _media))
                {
                    checkBoxIdentifierClone.Enabled = false;
                }

            if (checkBoxIdentifierClone.Enabled)
                transferSetup.ReportedContentTypes |= checkBoxIdentifierClone.ContentType;
        }

        /// <summary>
        /// Swapping is its own inverse, so calling it twice restores the original Source and
        /// Target; GetCurrentContentTypes relies on this.
        /// </summary>
        private void SwapSrouceAndTargetForBackupFlashRestore()
        {
            TransferSetup transferSetup = Context.TransferSetup;
            
            if (transferSetup.TransferType != TransferType.BACKUPFLASHRESTORE)
                return;
            
            var tempSide = transferSetup.Source;
            transferSetup.Source = transferSetup.Target;
            transferSetup.Target = tempSide;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// An exact match against three single types, so a combined mask returns false even if it
        /// contains one of them.
        /// </summary>
        private static bool IsSupportedForErase(EMemoryContentMask contentType)
        {
            switch (contentType)
            {
				case EMemoryContentMask.PHONEBOOK:
				case EMemoryContentMask.CALL_HISTORY:
				case EMemoryContentMask.CALENDAR:
					return true;
            }

            return false;
        }

        #endregion

        #region Actions

		/// <summary>
		/// Throws unless the state has been entered or predefined params are used. The descriptor
		/// is built once per non-Back entry and then reused, but the post-process hook runs on
		/// every call. Only ContentTypes and TargetFreeSpaceQuantity are filled; the memory type
		/// lists stay null.
		/// </summary>
		public ContentTypesDescriptor GetAllowedContentAndMemoryTypes()
		{
		    if (!_predefinedParams.AreUsed && !StateEntered)
                throw new MethodAccessException("Method cannot be called at this point");

			if (!_ContentTypesDescriptor.HasValue)
			{
                _ContentTypesDescriptor = new ContentTypesDescriptor
                {
                    ContentTypes = GetCurrentContentTypes(),
                    TargetFreeSpaceQuantity = new SpaceQuantityDescriptor()
				};
			}
            
            // Runs even for a cached descriptor, so overrides must tolerate being called
            // repeatedly.
            PostProcessContentTypesDescriptor();

			return _ContentTypesDescriptor.Value;
		}
		
        protected virtual void PostProcessContentTypesDescriptor()
        {
        }

	    /// <summary>
	    /// Throws before the state is entered; otherwise true only for the six transfer types
	    /// listed.
	    /// </summary>
	    public bool ShouldShowSourceSide
	    {
            get
            {
                if (!StateEntered)
                    throw new MethodAccessException("Property cannot be called at this point");

                switch (Context.TransferSetup.TransferType)
                {
                    case TransferType.MC2MC:        //MEMCARD_FULL_TRANSFER
                    case TransferType.MC2SD:        //MEMCARD_SD_TRANSFER
                    case TransferType.SD2MC:        //SD_MEMCARD_TRANSFER
                    case TransferType.BACKUPFLASHRESTORE:
                    case TransferType.GENERICRESTORE:   
                    case TransferType.ANDROIDRESTORE:
                        return true;
                    default:
                        return false;
                }
            }
        }
        
        public bool ShouldShowMemorySelection(Side side, bool currentPhonebookSelectionState)
        {
            return false;
        }

        /// <summary>
        /// Write-only pass-through, used by the UI to answer when UserHasToSelectAppendOverwritePB
        /// is true.
        /// </summary>
        public TransferSetup.AppendPbMode AppendPb
        {
            set
            {
                Context.TransferSetup.AppendPb = value;
            }
        }

        public bool UserHasToSelectAppendOverwritePB
        {
            get { return _userHasToSelectAppenOverwritePB; }
        }

        /// <summary>
        /// First resets AppendPb to Overwrite and clears the ask flag. It returns at that point
        /// unless the append feature is allowed, the transfer type is MC2MC, SD2MC or
        /// BACKUPFLASHRESTORE, and PHONEBOOK is among the chosen types. It then asks the target
        /// model, or the source model for BACKUPFLASHRESTORE, whether append is supported. If so,
        /// it either flags that the user must choose or sets Append.
        /// </summary>
        private void Test4PBAppendSupport(IEnumerable<EMemoryContentMask> contentTypes)
        {
            TransferSetup transferSetup = Context.TransferSetup;

            transferSetup.AppendPb = TransferSetup.AppendPbMode.Overwrite;
            
            _userHasToSelectAppenOverwritePB = false;

            if (!Context.Settings.AllowFeature_AppendPB)
                return;

            switch (transferSetup.TransferType)
            {
                case TransferType.MC2MC:        //MEMCARD_FULL_TRANSFER
                case TransferType.SD2MC:        //SD_MEMCARD_TRANSFER
                case TransferType.BACKUPFLASHRESTORE:
                    break;
                default:
                    return;
            }
            
            // Contains matches whole elements, so an element that combines PHONEBOOK with other
            // bits does not count here.
            if (!contentTypes.Contains(EMemoryContentMask.PHONEBOOK))
                return;

            // The switch below covers all three types that got past the earlier switch, so a value
            // is always assigned before the test.
            bool? isAppendPbSupportedByPhone = null;

            switch (transferSetup.TransferType)
            {
                case TransferType.MC2MC:        //MEMCARD_FULL_TRANSFER
                case TransferType.SD2MC:        //SD_MEMCARD_TRANSFER
                    isAppendPbSupportedByPhone = IsAppendPbSuppotedByPhone(transferSetup.Target.Model);
                    break;
                case TransferType.BACKUPFLASHRESTORE:
                    isAppendPbSupportedByPhone = IsAppendPbSuppotedByPhone(transferSetup.Source.Model);
                    break;
            }

            if (isAppendPbSupportedByPhone == true)
            {
                if (IsPBOverwriteEnabled4SyncPhones())
                {
                    _userHasToSelectAppenOverwritePB = true;
                    return;
                }

                transferSetup.AppendPb = TransferSetup.AppendPbMode.Append;
            }
        }

        /// <summary>
        /// Checks the cached descriptor, then null input, then an empty combined mask, before
        /// changing any state.
        /// </summary>
        public void SetUserSelection(IEnumerable<EMemoryContentMask> contentTypes)
        {
            if (!_ContentTypesDescriptor.HasValue)
                throw new ApplicationException("Collection of allowed content types has not been initialized yet.");

            if (contentTypes == null)
                throw new ArgumentNullException("contentTypes");

            // Example: {PHONEBOOK, SMS} combines to PHONEBOOK|SMS; an empty sequence stays NONE
            // and throws.
            var contentToTransfer = contentTypes.Aggregate(EMemoryContentMask.NONE, (current, contentType) => current | contentType);
            if (contentToTransfer == EMemoryContentMask.NONE)
                throw new NoContentTypeSelectedException();

            Test4PBAppendSupport(contentTypes);
			
            TransferSetup transferSetup = Context.TransferSetup;
			
			// Narrows the CALENDAR bits to what the source model can read and the target model can
			// write, and a null model counts as allowing every calendar bit. Example: if the
			// target's ContentWriteSupport lacks CALENDAR, the bit is removed from the mask.
			if((contentToTransfer & EMemoryContentMask.CALENDAR) != 0)
			{
				EMemoryContentMask newFlags = EMemoryContentMask.CALENDAR;
				newFlags &= (transferSetup.Source.Model == null) ? EMemoryContentMask.CALENDAR : transferSetup.Source.Model.ContentReadSupport;
				newFlags &= (transferSetup.Target.Model == null) ? EMemoryContentMask.CALENDAR : transferSetup.Target.Model.ContentWriteSupport;
				
				// The calendar bits are cleared and then ORed back in narrowed form, so every
				// other type in the mask is left untouched.
				contentToTransfer &= ~EMemoryContentMask.CALENDAR;
				contentToTransfer |= newFlags;
			}
			
            // A deferred LINQ query over the cached descriptor list, filtered against the mask as
            // narrowed above. It is evaluated again each time it is enumerated.
            transferSetup.ContentToTransferFullData = 
                _ContentTypesDescriptor.Value.ContentTypes
                .Where(c => FlagUtilities.IsSet(contentToTransfer, c.ContentType));

            SetContentToTransfer(contentToTransfer);
			// Filters the raw input against the narrowed mask, so the status entries follow the
			// calendar narrowing too.
			SetSelection(contentTypes.Where(c => FlagUtilities.IsAnySet(contentToTransfer, c)));

			// When both sides use ActiveSync or a smart card reader, the transfer stage is set to
			// SetupDecided here.
			if (transferSetup.BothSidesUseMsActiveSync || transferSetup.BothSidesUseSmartCardReader)
            {
				transferSetup.TransferStage = TransferStage.SetupDecided;
            }
		
			PostUserSelectionMade(contentTypes);
        }

        protected virtual void SetContentToTransfer(EMemoryContentMask contentToTransfer)
        {
            Context.TransferSetup.ContentToTransfer = contentToTransfer;
            mLog.DebugFormat("SetContentToTransfer: Content Selection: {0}", contentToTransfer);
        }

        /// <summary>
        /// Records the source memory as the attempted memory mask and rebuilds
        /// TotalContentToTransfer with a new status object for each selected type.
        /// </summary>
        protected virtual void SetSelection(IEnumerable<EMemoryContentMask> selectedContentTypes)
        {
            TransferSetup transferSetup = Context.TransferSetup;

			transferSetup.TotalAttemptedMemoryMask = transferSetup.Source.Memory;
            mLog.DebugFormat("SetSelection: Memory selection: {0}", transferSetup.TotalAttemptedMemoryMask);

            transferSetup.TotalContentToTransfer.Clear();
            foreach (EMemoryContentMask contentType in selectedContentTypes)
            {
                transferSetup.TotalContentToTransfer.Add(contentType, new ContentTypeTransferStatus());
            }
        }

        /// <summary>
        /// Removes only the PHONEBOOK bit. Example: PHONEBOOK alone becomes NONE, after which
        /// isContentLeft returns false.
        /// </summary>
        public void UnSelectPhoneBookInTransfer()
        {
            TransferSetup transferSetup = Context.TransferSetup;
            if (transferSetup.ContentToTransfer == EMemoryContentMask.NONE)
                return;
            
            transferSetup.ContentToTransfer = transferSetup.ContentToTransfer & ~(EMemoryContentMask.PHONEBOOK);
         }

        public bool isContentLeft()
        {
			return EMemoryContentMask.NONE != Context.TransferSetup.ContentToTransfer;
        }

        protected virtual void PostUserSelectionMade(IEnumerable<EMemoryContentMask> contentTypes)
        {
        }

        /// <summary>
        /// The explicit AppendPbValue decides first, and nonzero means supported. Without it, a
        /// non-empty SpgValue or a PbModuleClass containing the fixed marker string also means
        /// supported.
        /// </summary>
        private bool IsAppendPbSuppotedByPhone(IPhoneModel phoneModel)
        {
            if (phoneModel.AppendPbValue.HasValue)
                return phoneModel.AppendPbValue.Value != 0;

            if (!string.IsNullOrEmpty(phoneModel.SpgValue))
                return true;

            if (!string.IsNullOrEmpty(phoneModel.PbModuleClass) && phoneModel.PbModuleClass.Contains("Symbian"))
                return true;

            return false;
        }

        /// <summary>
        /// Reads a DWORD configuration value with a default of 0, and any nonzero value means ask.
        /// </summary>
        public bool Ask4ErasePhoneBookConfirmation()
        {
            return _getDWORD("Configuration", "QuestionOverwriteTarget", 0) != 0;
        }

        private bool IsPBOverwriteEnabled4SyncPhones()
        {
            return _getDWORD("Configuration", "EnableOverwriteInSyncPhone", 0) != 0;
        }

        /// <summary>
        /// The order of this array sets the order of SourceMemoryTypes.
        /// </summary>
        private static readonly CopyMemoryMask[] UnitedMemoryMasks = 
            new CopyMemoryMask[]{CopyMemoryMask.INTERNAL, CopyMemoryMask.MEMORYCARD, CopyMemoryMask.SIMCARD, 
                CopyMemoryMask.ALL_BATTERYPACK, CopyMemoryMask.BATTERYPACK1, CopyMemoryMask.BATTERYPACK2, CopyMemoryMask.INTEGRATED_BATTERYPACK};

        /// <summary>
        /// Common base of the selection errors. Of these, only NoContentTypeSelectedException is
        /// thrown in this class.
        /// </summary>
        public class UserSelectionInvalidException : Exception
        {
            public UserSelectionInvalidException()
            {
            }
        }

        public class NoContentTypeSelectedException : UserSelectionInvalidException
        {
            public NoContentTypeSelectedException()
            {
            }
        }

        public class NoSourceMemoryTypeSelectedException : UserSelectionInvalidException
        {
            public NoSourceMemoryTypeSelectedException()
            {
            }
        }

        public class NoTargetMemoryTypeSelectedException : UserSelectionInvalidException
        {
            public NoTargetMemoryTypeSelectedException()
            {
            }
        }

        public struct MemoryTypeCheckBoxIdentifier
        {
            public string LocalizedText { get; set; }
            /// <summary>
            /// Source and erase memory type checkbox can be unchecked
            /// Target memory type checkbox can be checked
            /// </summary>
            public bool Enabled { get; set; }
            public MemoryStorageType MemoryStorageType { get; set; }
            public bool IsCheckedByDefault { get; set; }
        }

        /// <summary>
        /// This nested type hides the outer PredefinedParams name inside the state, so the
        /// _predefinedParams field and the creation data both use this variant. It adds the
        /// PredefinedTypes mask.
        /// </summary>
        public class PredefinedParams : Exodus.Core.States.PredefinedParams
        {
            public Func<EMemoryContentMask> PredefinedTypes;

            public PredefinedParams(Exodus.Core.States.PredefinedParams predefinedParams, Func<EMemoryContentMask> predefinedTypes) 
                :base(predefinedParams)
            {
                PredefinedTypes = predefinedTypes;
            }
        }

        /// <summary>
        /// Kept in a nullable field and returned by value. Its ContentTypes list is still the same
        /// instance across calls until the cache is reset.
        /// </summary>
        public struct ContentTypesDescriptor
        {
            public IEnumerable<MemoryTypeCheckBoxIdentifier> SourceMemoryTypes;
            public IEnumerable<MemoryTypeCheckBoxIdentifier> TargetMemoryTypes;
            public IList<ContentTypeCheckBoxIdentifier> ContentTypes;
            public SpaceQuantityDescriptor TargetFreeSpaceQuantity;
        }

        #endregion Actions
    }

}
