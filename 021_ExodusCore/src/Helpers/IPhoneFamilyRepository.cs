using System;
using System.Collections.Generic;

using Exodus.Types;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Acts as a repository for families.
    /// </summary>
    public interface IPhoneFamilyRepository
    {
        /// <summary>
        /// Events is raised by the repository and represents progress of the current operation.<br />
        /// Progress can be determined by the position of entries.<br />
        /// -1 means progress is infenite.
        /// </summary>
        event Action<ProgressInfo> Progress;

        /// <summary>
        /// Gets the filtered families.<br />
        /// The desired features are checked against an updated XSD repository, 
        /// instead of relaying on the referenced dlls. This allows some features to be 'pre-checked',
        /// eventhough their supporting dlls are not yet installed.
        /// </summary>
        /// <param name="features">The input phone features filter.</param>
        /// <param name="side">The input side (source, target) mask filter.</param>
        /// <param name="saveCache">if set to <c>true</c>, the results will be cached in an auxiliary file</param>
        /// <returns>The filtered list of families.</returns>
        IList<PhoneFamilyHelper.PhoneFamilyDescriptor> GetFilteredFamilies(PhoneFeatures features, Side side, bool saveCache);

        /// <summary>
        /// Gets the filtered families.<br />
        /// The desired features are checked against each family instead of relaying on the repository XSD.
        /// </summary>
        /// <param name="features">The input phone features filter.</param>
        /// <param name="side">The input side mask filter.</param>
        /// <param name="operatorFilter">A string used for filtering sim cards with mobile operator name. This argument is ignored if FeatureSIM flag is not set.</param>
        /// <returns>The filtered list of families.</returns>
        IList<IPhoneFamily> GetFilteredFamilies(PhoneFeatures features, Side side, string operatorFilter);


        /// <summary>
        /// Gets the filtered families
        /// </summary>
        /// <param name="requiredFeatures">The input phone features filter.</param>
        /// <param name="transferSetupSide">The input side (source, target) mask filter.</param>
        /// <param name="operatorName">A string used for filtering sim cards with mobile operator name. This argument is ignored if FeatureSIM flag is not set.</param>
        /// <param name="shouldHideSimReaderFamily">Indication whether sim reader should be hiddedn from user</param>
        /// <returns>The filtered list of families</returns>
        IList<IPhoneFamily> GetFilteredFamilies(PhoneFeatures requiredFeatures, Side transferSetupSide, string operatorName, bool shouldHideSimReaderFamily);

        /// <summary>
        /// Gets the family with specified family name.
        /// </summary>
        /// <param name="familyName">Name of the family.</param>
        /// <returns></returns>
        IPhoneFamily GetFamily(string familyName);
    }
}
