/*
 * Extension methods that pick a phone image for one side of a transfer setup, falling back to
 * whichever side has a known model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Exodus.Types;

namespace Exodus.Core.Helpers
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public static class TransferSetupExtension
    {
        /// <summary>
        /// The order is: the requested side if it has a model, then Source, then Target, and
        /// finally the requested side even without a model. Example: asking for Target when only
        /// Source has a model returns the Source image.
        /// </summary>
        public static Image GetAnyConnectedPhoneImage(this TransferSetup transferSetup, Side side)
        {
            if (side == Side.Source && transferSetup.Source != null && transferSetup.Source.Model != null)
            {
                return transferSetup.GetPhoneImage(Side.Source);
            }

            if (side == Side.Target && transferSetup.Target != null && transferSetup.Target.Model != null)
            {
                return transferSetup.GetPhoneImage(Side.Target);
            }

            if (transferSetup.Source != null && transferSetup.Source.Model != null)
            {
                return transferSetup.GetPhoneImage(Side.Source);
            }

            if (transferSetup.Target != null && transferSetup.Target.Model != null)
            {
                return transferSetup.GetPhoneImage(Side.Target);
            }

            return transferSetup.GetPhoneImage(side);
        }

        public static Image GetPhoneImage(this TransferSetup transferSetup, Side side)
        {
            string imageSource;

            // Discards the image source reported by the full overload.
            return GetPhoneImage(transferSetup, side, out imageSource);
        }

        public static Image GetPhoneImage(this TransferSetup transferSetup, Side side, out string imageSource)
        {
            // Any side other than Source counts as an evidence file when the restore stage type is
            // Files.
            var isEvidenceFile = side != Side.Source && transferSetup.RestoreStageType == RestoreStageType.Files;
            var model = transferSetup.GetSide(side).Model;
            var phoneDataLocation = transferSetup.PhoneDataLocation;

            return PhoneModelHelper.GetPhoneImage(model, phoneDataLocation, isEvidenceFile, out imageSource);
        }
    }
}
