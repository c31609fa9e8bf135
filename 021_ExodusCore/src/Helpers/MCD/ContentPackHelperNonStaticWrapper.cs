using System.Collections.Generic;
using Exodus.Types;

namespace Exodus.Core.Helpers.MCD
{
    /// <summary>
    /// IContentPackHelper over the static ContentPackHelper, for the states that take the helper as an interface.
    /// </summary>
    public class ContentPackHelperNonStaticWrapper : IContentPackHelper
    {
        public bool NonSMSInstallPacksExist
        {
            get { return ContentPackHelper.NonSMSInstallPacksExist; }
            set { ContentPackHelper.NonSMSInstallPacksExist = value; }
        }

        public int NumOfUnavailablePacks
        {
            get { return ContentPackHelper.NumOfUnavailablePacks; }
        }

        public IList<ContentPackEx> SelectedContentPacks
        {
            get { return ContentPackHelper.SelectedContentPacks; }
        }

        public bool SmsInstallSuccess
        {
            get { return ContentPackHelper.SMSInstallSuccess; }
            set { ContentPackHelper.SMSInstallSuccess = value; }
        }

        public void FillSmsInstallStatistics(IPhoneModel phoneModel, string transferID)
        {
            ContentPackHelper.FillSMSInstallStatistics(phoneModel, transferID);
        }

        public void FillTransferSetupContent(TransferSetup transferSetup)
        {
            ContentPackHelper.FillTransferSetupContent(transferSetup);
        }

        public void LockRefresh()
        {
            ContentPackHelper.LockRefresh();
        }

        public bool SendContentsForSmsInstall(string phone)
        {
            return ContentPackHelper.SendContentsForSMSInstall(phone);
        }

        public void UnlockRefresh()
        {
            ContentPackHelper.UnlockRefresh();
        }

        public void UpdateSmsNonSmsExist()
        {
            ContentPackHelper.UpdateSmsNonSmsExist();
        }

        public bool VerifyContentAvailability(IPhoneModel phoneModel, IList<ContentPackEx> contentPacks)
        {
            return ContentPackHelper.VerifyContentAvailability(phoneModel, contentPacks);
        }
    }
}
