/*
 * Holds a single shared set of timed stages and combines their estimates into overall remaining
 * times. Setting SourceId and TargetId creates the read and write stages. InitializeBurnStages
 * adds the four burn stages. TimeLeft and TimeLeftIncludingBurn then query whichever stages exist.
 */
using System;
using System.Collections.Generic;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Core.Helpers
{
    public class TimeEstimator
    {
        protected TimeEstimator()
        {
            _readRates = new List<double>();
            _writeRates = new List<double>();
        }

        /// <summary>
        /// This is null until Reset is first called. Each Reset discards all stages and both rate
        /// lists.
        /// </summary>
        public static TimeEstimator Instance { get; private set; }

        public static void Reset()
        {
            Instance = new TimeEstimator();
        }

        /// <summary>
        /// Each assignment creates a new stage with no total data for this identifier. When that
        /// stage finishes, its measured rate is appended to ReadRates.
        /// </summary>
        public string SourceId
        {
            set
            {
                MultimediaReadStage = new DynamicLearnedTimedStage(0, value);

                MultimediaReadStage.OnFinished += () => _readRates.Add(MultimediaReadStage.Rate);
            }
        }

        /// <summary>
        /// Works like SourceId but creates the write stage and feeds WriteRates.
        /// </summary>
        public string TargetId
        {
            set
            {
                MultimediaWriteStage = new DynamicLearnedTimedStage(0, value);

                MultimediaWriteStage.OnFinished += () => _writeRates.Add(MultimediaWriteStage.Rate);
            }
        }

        public DynamicLearnedTimedStage MultimediaReadStage;
        public DynamicLearnedTimedStage MultimediaWriteStage;

        private IList<double> _readRates;
        public IList<double> ReadRates
        {
            get { return _readRates; }
        }

        private IList<double> _writeRates;
        public IList<double> WriteRates
        {
            get { return _writeRates; }
        }

        
        public TimeSpan TimeLeft
        {
            get
            {
                // Returns zero until both stages exist; otherwise it returns the larger of the
                // two. Example: read 40 s and write 70 s give 70 s.
                if (MultimediaReadStage == null || MultimediaWriteStage == null)
                    return TimeSpan.Zero;

                TimeSpan readTimeLeft = MultimediaReadStage.TimeLeft; 
                TimeSpan writeTimeLeft = MultimediaWriteStage.TimeLeft;

                if (readTimeLeft > writeTimeLeft)
                {
                    return readTimeLeft;
                }

                return writeTimeLeft;
            }
        }

        /// <summary>
        /// Stages that have not been created yet are skipped, here and in Resume.
        /// </summary>
        public void Pause()
        {
            if (MultimediaReadStage != null)
                MultimediaReadStage.Pause();

            if (MultimediaWriteStage != null)
                MultimediaWriteStage.Pause();
        }

        public void Resume()
        {
            if (MultimediaReadStage != null)
                MultimediaReadStage.Resume();

            if (MultimediaWriteStage != null)
                MultimediaWriteStage.Resume();
        }

        public TimeSpan EstimateTime(ulong data)
        {
            // Returns zero when either stage is missing or has no learned rate, which also avoids
            // dividing by zero.
            if (MultimediaReadStage == null || MultimediaReadStage.LearnedRate == 0.0 || 
                MultimediaWriteStage == null || MultimediaWriteStage.LearnedRate == 0.0)
            {
                return TimeSpan.Zero;
            }

            // Example: 1,000,000 units at read rate 50,000 and write rate 25,000 give 20 s and 40
            // s, so the result is 40 s.
            var readTime = TimeSpan.FromSeconds(data / MultimediaReadStage.LearnedRate);
            var writeTime = TimeSpan.FromSeconds(data / MultimediaWriteStage.LearnedRate);

            if (readTime > writeTime)
            {
                return readTime;
            }
            
            return writeTime;
        }

        public LearnedTimedStage BurnPreInitStage;
        public LearnedTimedStage BurnInitStage;
        public DynamicLearnedTimedStage BurningStage;
        public LearnedTimedStage BurnFinalizeStage;

        /// <summary>
        /// Each call replaces all four burn stages with new ones keyed by fixed identifiers.
        /// </summary>
        public void InitializeBurnStages()
        {
            BurnPreInitStage = new LearnedTimedStage("BurnPreInit");
            BurnInitStage = new LearnedTimedStage("BurnInit");
            BurningStage = new DynamicLearnedTimedStage(0, "Burn");
            BurnFinalizeStage = new LearnedTimedStage("BurnFinalize");
        }

        public TimeSpan TimeLeftIncludingBurn
        {
            get
            {
                // Adds each existing burn stage to the larger of the read and write times. Before
                // InitializeBurnStages has run, the result equals TimeLeft.
                TimeSpan tl = TimeLeft;

                if (BurnPreInitStage != null)
                    tl += BurnPreInitStage.TimeLeft;

                if (BurnInitStage != null)
                    tl += BurnInitStage.TimeLeft;

                if (BurningStage != null)
                    tl += BurningStage.TimeLeft;

                if (BurnFinalizeStage != null)
                    tl += BurnFinalizeStage.TimeLeft;

                return tl;
            }
        }
    }
}
