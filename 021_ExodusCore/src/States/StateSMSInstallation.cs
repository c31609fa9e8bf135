/*
 * Runs SMS-based content installation, taking its content-pack helper from McdStateCreationData.
 * The UI first calls PhoneEntered, which sends the number through the helper, keeps the returned
 * password and raises OnPasswordReceived. Then PasswordEntered checks the user's entry, sends the
 * contents to the stored phone, records success statistics and raises OnPasswordValidated. The
 * helper's refresh is locked from entry to exit. GoNextState finishes the flow when an Mcd
 * transfer has no non-SMS packs, and otherwise moves on.
 */
using System;
using Exodus.Core.Helpers;
using Exodus.Core.Helpers.MCD;
using Exodus.Types;
using Exodus.Connector;

namespace Exodus.Core.States
{
    /// <summary>
    /// Construction data extended with the content-pack helper that the Mcd states share.
    /// </summary>
    public class McdStateCreationData : StateBase.StateConstructionData
    {
        private readonly IContentPackHelper _contentPackHelper;

        public McdStateCreationData(StateBase.StateConstructionData stateConstructionData,
            IContentPackHelper contentPackHelper)
            : base(stateConstructionData)
        {
            _contentPackHelper = contentPackHelper;
        }

        public IContentPackHelper ContentPackHelper { get { return _contentPackHelper; } }
    }

    public class StateSMSInstallation : StateWithUi
    {
        #region Constructors /////////////////////////////////////////////////
        public StateSMSInstallation(McdStateCreationData stateCreationData)
            :base(stateCreationData)
        {
            _contentPackHelper = stateCreationData.ContentPackHelper;
        }

        #endregion

        #region Public /////////////////////////////////////////////////////
        public event Action<bool> OnPasswordReceived;
        public event Action<bool> OnPasswordValidated;
            
        public static readonly Trigger PhoneIdentifyToServerSucceeded = new Trigger("StateSMSInstallation.PhoneIdentifyToServerSucceeded");
        public static readonly Trigger SMSInstallContentCompleted = new Trigger("StateSMSInstallation.SMSInstallContentCompleted");
        
        public void PhoneEntered(string ph)
        {
            _phone = ph;
            // The number is kept in _phone for PasswordEntered, so PhoneEntered has to run before
            // PasswordEntered.
            _password = ContentPackHelper.SendPhoneForSMSInstall(ph);
            if (_password != null)
            {
                // NUL characters are stripped so that, for example, "1234\0" matches a typed
                // "1234".
                _password = _password.Replace("\0", String.Empty);
            }

            if (OnPasswordReceived != null)
            {
                // The event passes true only when a non-empty password remains after stripping;
                // "\0\0" becomes empty and reports false.
                OnPasswordReceived(!String.IsNullOrEmpty(_password));
            }
        }

        public void PasswordEntered(string pass)
        {
            bool success = false;
            // The comparison is exact and case-sensitive; contents are sent only on a match, and
            // success also requires the send to succeed.
            if (_password == pass)
            {
                if (_contentPackHelper.SendContentsForSmsInstall(_phone))
                {
                    success = true;
                }
            }

            if (success)
            {
                // The success flag and statistics are set only on success; they use the target
                // side's model and the transfer GUID as text.
                _contentPackHelper.SmsInstallSuccess = true;

                var transferSetup = Context.TransferSetup;
                _contentPackHelper.FillSmsInstallStatistics(transferSetup.GetCurrentModel(Side.Target),
                    transferSetup.TransferGUID.ToString());
            }

            // Raised on both outcomes so the UI always gets an answer.
            if (OnPasswordValidated != null)
                OnPasswordValidated(success);
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            // The refresh lock is held while the state is active and released in OnStateExit.
            _contentPackHelper.LockRefresh();
        }

        public override void OnStateExit()
        {
            base.OnStateExit();
            _contentPackHelper.UnlockRefresh();
        }

        public void GoNextState()
        {           
            // An Mcd transfer with no non-SMS packs has nothing left to transfer, so statistics
            // are cleared and the flow completes. In every other case it continues with
            // PhoneIdentifyToServerSucceeded.
            if (Context.TransferSetup.TransferType == TransferType.Mcd && !_contentPackHelper.NonSMSInstallPacksExist)
            {
                DataSource.ClearStatistics();
                Fire(GetExitTrigger());
                return;            
            }
            
            Fire(PhoneIdentifyToServerSucceeded);
        }

        protected Trigger GetExitTrigger()
        {
            return SMSInstallContentCompleted;
        }
        #endregion
        
        #region Fields ////////////////////////////////////////////////////
        private string _phone = null;
        private string _password = null;
        private readonly IContentPackHelper _contentPackHelper;
        #endregion
    }
}
