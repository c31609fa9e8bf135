/*
 * Chooses the cache steps for UME: two fixed source steps, plus buyback phones when that feature
 * is enabled, and two fixed manual-selection target steps, plus app-upload and diagnostic lists
 * when those features are enabled. The flags are read each time the steps are prepared.
 */
using System.Collections.Generic;
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.CacheBuilder
{
    public class UmeCacheBuilder : CacheBuilder
    {
        protected override ICollection<PhoneFeatures> PrepareSourceCacheSteps()
        {
            var result = new List<PhoneFeatures>
            {
                PhoneFeatures.SupportedAutoDetect,
                PhoneFeatures.SupportedPhoneFamilies
            };

            // With all three flags on there are 3 + 4 = 7 steps, giving a per-step share of 90 / 7
            // = 12 in Build.
            if (Settings.Features.Buyback.IsEnabled())
            {
                result.Add(PhoneFeatures.SupportedBuybackPhones);
            }

            return result;
        }

        protected override ICollection<PhoneFeatures> PrepareTargetCacheSteps()
        {
            var result = new List<PhoneFeatures>
            {
                PhoneFeatures.SupportedManualSelection,
                PhoneFeatures.SupportedManualSelectionFamilyList
            };

            if (Settings.Features.AppUpload.IsEnabled())
            {
                result.Add(PhoneFeatures.SupportedAppUploadList);
            }

            if (Settings.Features.Diagnostics.IsEnabled())
            {
                result.Add(PhoneFeatures.SupportedDiagnosticTests);
            }

            return result;
        }
    }
}
