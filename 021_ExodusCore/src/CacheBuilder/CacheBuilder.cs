/*
 * Pre-builds the phone-family cache for one application type and reports progress as it goes.
 * Create picks a subclass by ApplicationType, and each subclass supplies the feature lists for the
 * source and target sides. Build then walks them: it cleans the cache, filters and saves families
 * for every source feature on the right side, then for every target feature on the left side, and
 * finally saves the GUID-to-image map. The license is rechecked after each filtering step and
 * after the final save. An invalid license throws CacheCreationFailureException, which ends the
 * enumeration.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Exodus.Core.Helpers;
using Exodus.Types;
using log4net;

namespace Exodus.Core.CacheBuilder
{
    /// <summary>
    ///     Encapsulates knowledge about what to pre-build for what ApplicationType
    /// </summary>
    public abstract class CacheBuilder : ICacheBuilder
    {
        protected CacheBuilder()
        {
        }

        /// <summary>
        /// Maps UME, Kiosk and UFED to their own builders; any other application type gets
        /// EmptyCacheBuilder, whose Build yields no progress values at all.
        /// </summary>
        public static ICacheBuilder Create(ApplicationType forApp)
        {
            switch (forApp)
            {
                case ApplicationType.ExodusUME:
                    return new UmeCacheBuilder();
                case ApplicationType.ExodusKiosk:
                    return new KioskCacheBuilder();
                case ApplicationType.ExodusUFED:
                    return new UfedCacheBuilder();
                default:
                    return new EmptyCacheBuilder();
            }
        }

        /// <summary>
        ///     Builds cache steps according to <see cref="PrepareSourceCacheSteps" /> and <see cref="PrepareTargetCacheSteps" />,
        ///     and reports progress
        /// </summary>
        /// <returns>IEnumerable of integers to report progress percentage (works upto 100)</returns>
        public virtual IEnumerable<int> Build()
        {
            _log.DebugFormat("{0}: Build start", GetType().Name);

            // Build is an iterator, so these lists and all cache work are produced only once the
            // caller starts enumerating, and each new enumeration repeats the whole build.
            ICollection<PhoneFeatures> sourceCacheSteps = PrepareSourceCacheSteps();
            ICollection<PhoneFeatures> targetCacheSteps = PrepareTargetCacheSteps();
            int totalSteps = sourceCacheSteps.Count + targetCacheSteps.Count;

            // Subclasses must return at least one step in total, since this divides by the count.
            // The 90 percent between 5 and the end is split with integer division: for example, 4
            // steps give 22 each, so progress reads 5, 27, 49, 71, 93 and then 100.
            int progressStep = 90 / totalSteps;
            int totalProgress;

            _log.DebugFormat("{0}: CleanCache()", GetType().Name);
            totalProgress = 5;
            // The cache is cleared before the first yield, so the caller sees 5 only after the old
            // cache is gone.
            PhoneFamilyHelper.CleanCache();
            yield return totalProgress;

            _log.DebugFormat("{0}: GetFilteredFamilies(Source)", GetType().Name);
            int countSteps = 0;
            foreach (PhoneFeatures sourceCacheStep in sourceCacheSteps)
            {
                countSteps++;
                
                _log.Info("TEMP_CACHE_PROB_LOG: 1.0 Entering cache step: " + sourceCacheStep.ToString() + " out of " + sourceCacheSteps.Count);

                // Source features are filtered for Side.Right and target features for Side.Left,
                // with saveCache set so that each result is written to the cache.
                PhoneFamilyHelper.GetFilteredFamilies(sourceCacheStep, Side.Right, saveCache: true);

                _log.Info("TEMP_CACHE_PROB_LOG: 1.1 Continue cache step: " + sourceCacheStep.ToString() + " out of " + sourceCacheSteps.Count);
                
                // The check runs after every step, so an invalid license stops the build partway
                // with CacheCreationFailureException.
                EnsureLicenseValid();
                totalProgress += progressStep;
                yield return totalProgress;
            }

            _log.DebugFormat("{0}: GetFilteredFamilies(Target)", GetType().Name);
            foreach (PhoneFeatures targetCacheStep in targetCacheSteps)
            {
                PhoneFamilyHelper.GetFilteredFamilies(targetCacheStep, Side.Left, saveCache: true);
                EnsureLicenseValid();
                totalProgress += progressStep;
                yield return totalProgress;
            }

            _log.DebugFormat("{0}: SaveCacheGuidImageMap()", GetType().Name);
            PhoneFamilyHelper.SaveCacheGuidImageMap();
            EnsureLicenseValid();

            _log.DebugFormat("{0}: Build end", GetType().Name);
            // The last value is 100 whatever the rounding of the per-step share.
            yield return 100;
        }

        private void EnsureLicenseValid()
        {
            if (LicenseHandler.Instance.Valid() == false)
            {
                throw new PhoneFamilyHelper.CacheCreationFailureException("Error building cache. License is not valid.");
            }
        }

        protected abstract ICollection<PhoneFeatures> PrepareSourceCacheSteps();
        protected abstract ICollection<PhoneFeatures> PrepareTargetCacheSteps();

        /// <summary>
        /// The logger belongs to CacheBuilder itself; the messages above name the concrete subclass
        /// through GetType().
        /// </summary>
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
