/*
 * Declares members that track selected content packs: a count of unavailable packs, SMS and
 * non-SMS install flags, availability checks against a phone model, and filling a TransferSetup
 * from the selection. LockRefresh and UnlockRefresh are declared as a pair.
 */
using System.Collections.Generic;
using Exodus.Types;

namespace Exodus.Core.Helpers.MCD
{
    /// <summary>
    /// Handles the content packs selected for installation on a phone
    /// </summary>
    public interface IContentPackHelper
    {
        bool NonSMSInstallPacksExist { get; set; }

        int NumOfUnavailablePacks { get; }

        IList<ContentPackEx> SelectedContentPacks { get; }

        bool SmsInstallSuccess { get; set; }

        void FillSmsInstallStatistics(IPhoneModel phoneModel, string transferID);

        void FillTransferSetupContent(TransferSetup transferSetup);

        void LockRefresh();

        bool SendContentsForSmsInstall(string phone);

        void UnlockRefresh();

        void UpdateSmsNonSmsExist();

        bool VerifyContentAvailability(IPhoneModel phoneModel, IList<ContentPackEx> contentPacks);
    }
}
