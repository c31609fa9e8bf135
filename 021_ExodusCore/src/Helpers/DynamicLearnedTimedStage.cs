/*
 * Estimates a stage's remaining time by blending a rate remembered per identifier with the live
 * estimate of the base timed stage. The constructor picks a starting rate from a basic-rates file
 * and from the learned-rates root. OnFinish then folds the measured rate into that value, saves it
 * to FilePath and raises OnFinished.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zalvetor.Exodus.Utilities;
using static Exodus.Core.Configuration.SharedAppData;

namespace Exodus.Core.Helpers
{
    public class DynamicLearnedTimedStage : DynamicTimedStage
    {
        /// <summary>
        /// This is a relative path, so XElement.Load resolves it against the process's current
        /// directory.
        /// </summary>
        private const string BasicRatesFile = "BasicRates.xml";
        private const float HistoryWeight = 0.7f;

        private readonly string _identifier;
        /// <summary>
        /// Holds the higher of the two file versions found at construction and is written back as
        /// the Ver attribute.
        /// </summary>
        private readonly int _version;

        protected override string FilePath
        {
            get { return Path.Combine(ProgramPaths.PathCommonPersistentFolder, "LearnedTimes.xml"); }
        }

        protected override string RootElementName
        {
            get { return "LearnedRates"; }
        }

        public DynamicLearnedTimedStage(ulong totalData, string identifier)
            : base(totalData)
        {
            _identifier = identifier;

            double basicRate = 0;
            double rate = 0;
            int basicVersion = 0;
            int version = 0;

            // Get basic rate
            try
            {
                // Any failure leaves basicRate and basicVersion at 0. Failures include a missing
                // file, a missing Ver attribute, an unparsable number, or zero or several entries
                // with this ID, which make Single throw.
                var ResultNode = XElement.Load(BasicRatesFile);
                var resultNode = ResultNode.Elements().Cast<XElement>()
                    .Where(element => element.Attribute("ID") != null && element.Attribute("ID").Value == _identifier)
                    .Select(element => new 
                    {
                        Version = int.Parse(element.Attribute("Ver").Value),
                        Rate = double.Parse(element.Value)
                    });

                var result = resultNode.Single();
                basicRate = result.Rate;
                basicVersion = result.Version;
            }
            catch (Exception)
            {
            }

            // Get Dynamic rate
            var root = XmlRoot;

            try
            {
                // This is the same lookup against the learned-rates root, and any failure leaves
                // rate and version at 0.
                var resultNode = root.Elements().Cast<XElement>()
                    .Where(element => element.Attribute("ID") != null && element.Attribute("ID").Value == _identifier)
                    .Select(element => new
                    {
                        Version = int.Parse(element.Attribute("Ver").Value),
                        Rate = double.Parse(element.Value)
                    });

                var result = resultNode.Single();
                rate = result.Rate;
                version = result.Version;
            }
            catch (Exception)
            {
            }

            // A zero rate means that source was not found, so the other one is used. When both
            // exist, the higher version wins and a tie keeps the learned rate. Example: basic 100
            // at Ver 3 and learned 80 at Ver 2 give 100.
            if (rate == 0.0)
            {
                LearnedRate = basicRate;
            }
            else if (basicRate == 0.0)
            {
                LearnedRate = rate;
            }
            else
            {
                if (basicVersion > version)
                {
                    LearnedRate = basicRate;
                }
                else
                {
                    LearnedRate = rate;
                }
            }

            // Saving the maximum means that on the next construction the learned entry at least
            // ties the basic version, so it is chosen.
            _version = Math.Max(basicVersion, version);
        }

        public double LearnedRate { get; private set; }

        public override TimeSpan TimeLeft
        {
            get
            {
                if (!IsRunning || TotalData <= DataDone)
                    return TimeSpan.Zero;

                if (LearnedRate == 0.0)
                    return base.TimeLeft;

                TimeSpan learnedTimeLeft = TimeSpan.FromSeconds((TotalData - DataDone) / LearnedRate);
                TimeSpan dynamicTimeLeft = base.TimeLeft;

                // If only one of the two estimates is positive, that estimate is returned on its
                // own.
                if (learnedTimeLeft > TimeSpan.Zero)
                {
                    if (dynamicTimeLeft > TimeSpan.Zero)
                    {
                        // mix both estimates, giving the dynamic one more weight the longer the stage runs
                        var dynamicWeight = 1.0 + (DateTime.Now - StartTime).TotalSeconds / 5.0;

                        // The live estimate's weight starts at 1 and grows by one every 5 seconds
                        // since StartTime. Example: after 10 s the weight is 3, so learned 60 s
                        // and live 100 s give (60 + 300) / 4 = 90 s.
                        return TimeSpan.FromSeconds((learnedTimeLeft.TotalSeconds + dynamicTimeLeft.TotalSeconds * dynamicWeight) / (dynamicWeight + 1.0));
                    }
                    return learnedTimeLeft;
                }
                return dynamicTimeLeft;
            }
        }

        protected override void OnFinish()
        {
            base.OnFinish();

            if (LearnedRate == 0.0)
            {
                LearnedRate = Rate;
            }
            else
            {
                // This moving average keeps 70% of the history. Example: learned 100 and measured
                // 200 give 130.
                LearnedRate = LearnedRate * HistoryWeight + Rate * (1.0f - HistoryWeight);
            }

            XElement root = XmlRoot;

            // Get or reset a specific device file setting
            var element = root.Elements().FirstOrDefault(e => e.Attribute("ID") != null && e.Attribute("ID").Value == _identifier);

            if (element == null)
            {
                // The rate is stored truncated to an integer, so 130.9 is saved and later reloaded
                // as 130.
                element = new XElement("LR", (int) LearnedRate);
                element.Add(new XAttribute("ID", _identifier));
                element.Add(new XAttribute("Ver", _version));
                root.Add(element);
            }
            else
            {
                // If the entry lacks a Ver attribute, the exception is swallowed after SetValue
                // already ran, so only the rate changes.
                try
                {
                    element.SetValue((int)LearnedRate);
                    element.Attribute("Ver").Value = _version.ToString();
                }
                catch (Exception)
                {
                }
            }

            // Save changes
            root.Save(FilePath);

            // Handlers run only after the save succeeds; if Save throws, they are not raised.
            if (OnFinished != null)
                OnFinished();
        }

        public event MethodInvoker OnFinished;
    }
}
