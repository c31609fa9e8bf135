/*
 * Checks in the Mcd flow whether the selected content packs are available for the target phone.
 * Entry clears the transfer setup's content and locks the helper's refresh; if the user came back
 * and no packs are unavailable, it steps straight back again. VerifyContentAvailability runs the
 * helper's check as a task, and both completion and error raise OnVerificationFinished with the
 * current selection. The UI can select or deselect packs, which updates the helper's list and
 * SMS/non-SMS state and raises OnPackSelectUnselect. On exit the selection is copied into the
 * transfer setup unless back was pressed, and refresh is unlocked.
 */
using System;
using System.Collections.Generic;
using Exodus.Core.Helpers;
using Exodus.Core.Helpers.MCD;
using Exodus.Types;
using Exodus.Core.TaskUtils;

namespace Exodus.Core.States
{
    public class StateVerifyContentAvailability : StateSelectContentPacksBase
    {
        #region Constructors ////////////////////////////////////////
        public StateVerifyContentAvailability(McdStateCreationData stateCreationData)
            : base(stateCreationData)
        {
            _contentPackHelper = stateCreationData.ContentPackHelper;
        }
        #endregion

        #region State methods ///////////////////////////////////////
        public override void OnStateEntry()
        {
            base.OnStateEntry();
            var transferSetup = Context.TransferSetup;
            // The content is cleared so that the transfer setup is rebuilt only from the selection
            // at exit.
            transferSetup.ClearContent();
            _contentPackHelper.LockRefresh();

            // A back press passes through this state when there is nothing unavailable to show.
            if (ShouldGoToPreviousState)
                GoToPreviousState();
        }

        public bool ShouldGoToPreviousState
        {
            // For example, back pressed with 0 unavailable packs gives true, but with 2
            // unavailable it gives false and the state stays for the user.
            get { return Context.BackPressed && (_contentPackHelper.NumOfUnavailablePacks == 0 ); }
        }
        #endregion

        public void VerifyContentAvailability()
        {
            Action onCompleted = () =>
            {

                OnVerificationFinishedInternal(_contentPackHelper.SelectedContentPacks);
            };

            // The error is logged, but the UI still receives the finish event with the current
            // selection, just as on completion.
            Action<Exception> onError = err =>
            {
                mLog.Error("Error on VerifyContentAvailability thread", err);
                OnVerificationFinishedInternal(_contentPackHelper.SelectedContentPacks);
            };

            // Task here comes from Exodus.Core.TaskUtils and is built from the work delegate plus
            // the completion and error callbacks before it is passed to Start.
            var task = new Task(VerifyContentAvailabilityInternal, onCompleted, onError);
            Start(task);
        }

        private void VerifyContentAvailabilityInternal(Action<Action> syncedPublisher)
        {
            // The check runs against the target side's current model and the helper's selected
            // packs.
            _contentPackHelper.VerifyContentAvailability(Context.TransferSetup.GetCurrentModel(Side.Target),
                                                         _contentPackHelper.SelectedContentPacks);
        }

        public delegate void PackSelectUnselectHandler();

        public event PackSelectUnselectHandler OnPackSelectUnselect;
        public event Action<IList<ContentPackEx>> OnVerificationFinished;

        private void OnVerificationFinishedInternal(IList<ContentPackEx> contentPacks)
        {
            if (OnVerificationFinished != null)
                OnVerificationFinished(contentPacks);
        }
        
        public override void OnStateExit()
        {
            var transferSetup = Context.TransferSetup;
            // A back press leaves the transfer setup without the selection, since entry already
            // cleared it.
            if (!Context.BackPressed)
                _contentPackHelper.FillTransferSetupContent(transferSetup);
            _contentPackHelper.UnlockRefresh();

            base.OnStateExit();
        }

        /// <summary>
        /// Returns the transfer setup's own file list for the media type; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IList<ContentPackFile> GetFileListForContentType(MultimediaContentType contentType)
        {
            var transferSetup = Context.TransferSetup;
            switch (contentType)
            {
                case MultimediaContentType.Image:
                    return transferSetup.PictureFiles;
                case MultimediaContentType.Audio:
                    return transferSetup.AudioFiles;
                case MultimediaContentType.Video:
                    return transferSetup.VideoFiles;
                case MultimediaContentType.Ringtone:
                    return transferSetup.RingtoneFiles;
                default:
                    throw new ArgumentOutOfRangeException("contentType");
            }
        }

        public static readonly Trigger ContentPacksVerified = new Trigger("StateVerifyContentAvailability.ContentPacksVerified");

        public void GoNextState()
        {
            Fire(ContentPacksVerified);
        }

        public override IList<ContentPackEx> SelectContentPack(ContentPackEx selectedContentPackEx)
        {
            // The pack is flagged and appended, and the helper's SMS/non-SMS state is recomputed
            // before listeners are told.
            selectedContentPackEx.SelectedByUser = true;
            _contentPackHelper.SelectedContentPacks.Add(selectedContentPackEx);
            _contentPackHelper.UpdateSmsNonSmsExist();
            
            if (OnPackSelectUnselect != null)
                OnPackSelectUnselect();
            
            // Returns the helper's list itself, which later selections change.
            return _contentPackHelper.SelectedContentPacks;
        }

        public override void DeselectContentPack(ContentPackEx contentPackEx)
        {
            // Reverses SelectContentPack: the flag is cleared, the pack is removed, the
            // SMS/non-SMS state is recomputed and listeners are notified.
            contentPackEx.SelectedByUser = false;
            _contentPackHelper.SelectedContentPacks.Remove(contentPackEx);
            _contentPackHelper.UpdateSmsNonSmsExist();
            
            if (OnPackSelectUnselect != null)
                OnPackSelectUnselect();
        }

        private readonly IContentPackHelper _contentPackHelper;
        
    }
}
