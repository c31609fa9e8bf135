/*
 * Puts PhoneFamilyHelper's family queries behind IPhoneFamilyRepository. While each query runs,
 * the helper's static progress event is forwarded to this instance's Progress event. Each
 * GetFilteredFamilies overload runs its query inside WithProgress, while GetFamily goes straight
 * to the connector data source without progress.
 */
using Exodus.Types;
using System.Collections.Generic;

namespace Exodus.Core.Helpers
{
    public class PhoneFamilyRepository : IPhoneFamilyRepository
    {
        public event System.Action<ProgressInfo> Progress;
        
        /// <summary>
        /// The handler is attached only for the length of the query and is removed in finally, even
        /// if the query throws. Without that, it would stay on the static event, and this instance
        /// would keep getting progress from later queries by other callers. Progress is read each
        /// time a report arrives.
        /// </summary>
        protected T WithProgress<T>(System.Func<T> extractor)
        {
            var sender = new System.Action<ProgressInfo>(progress => Progress.Raise(progress));
            
            PhoneFamilyHelper.OnGeneratingAllowedFamiliesProgress += sender;
            
            try
            {
                return extractor.Invoke();
            }
            finally
            {
                PhoneFamilyHelper.OnGeneratingAllowedFamiliesProgress -= sender;
            }
        }
        
        public virtual IList<PhoneFamilyHelper.PhoneFamilyDescriptor> GetFilteredFamilies(PhoneFeatures features, Side side, bool saveCache)
        {
            return WithProgress(() => PhoneFamilyHelper.GetFilteredFamilies(features, side, saveCache));
        }

        public virtual IList<IPhoneFamily> GetFilteredFamilies(PhoneFeatures features, Side side, string operatorFilter)
        {
            return WithProgress(() => PhoneFamilyHelper.GetFilteredFamilies(features, side, operatorFilter));
        }

        public virtual IList<IPhoneFamily> GetFilteredFamilies(PhoneFeatures requiredFeatures, Side transferSetupSide,
            string operatorName, bool shouldHideSimReaderFamily)
        {
            // shouldHideSimReaderFamily is passed through, and the helper's last argument is
            // always false here.
            return WithProgress(() => PhoneFamilyHelper.GetFilteredFamilies(requiredFeatures, transferSetupSide, operatorName, shouldHideSimReaderFamily, false));
        }

        public IPhoneFamily GetFamily(string familyName)
        {
            return Exodus.Connector.DataSource.GetFamily(familyName);
        }
    }
}
