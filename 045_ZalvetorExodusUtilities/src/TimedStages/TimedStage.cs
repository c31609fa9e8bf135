/*
 * A stage of an operation whose remaining time is estimated. Start, Pause, Resume and Finish
 * track the time it has run (pauses excluded); Finish calls OnFinish, where a stage can learn from
 * the run. Stages that learn keep what they learned in an XML file (FilePath, root element
 * RootElementName), read through XmlRoot.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace Zalvetor.Exodus.Utilities
{
    public abstract class TimedStage
    {
        private TimeSpan _elapsedBeforePause;
        private DateTime? _runningSince;

        public bool IsRunning { get; private set; }

        public DateTime StartTime { get; private set; }

        public TimeSpan Elapsed
        {
            get { return _elapsedBeforePause + (_runningSince.HasValue ? DateTime.Now - _runningSince.Value : TimeSpan.Zero); }
        }

        public abstract TimeSpan TimeLeft { get; }

        protected virtual string FilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "Zalvetor", "LearnedStageTimes.xml");
            }
        }

        protected virtual string RootElementName
        {
            get { return "LearnedTimes"; }
        }

        /// <summary>
        /// The root element of FilePath, or a new empty one when the file is missing or unreadable.
        /// </summary>
        protected XElement XmlRoot
        {
            get
            {
                try
                {
                    if (File.Exists(FilePath))
                        return XElement.Load(FilePath);
                }
                catch (Exception)
                {
                }
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                return new XElement(RootElementName);
            }
        }

        public void Start()
        {
            StartTime = DateTime.Now;
            _elapsedBeforePause = TimeSpan.Zero;
            _runningSince = StartTime;
            IsRunning = true;
        }

        public void Pause()
        {
            if (_runningSince.HasValue)
            {
                _elapsedBeforePause += DateTime.Now - _runningSince.Value;
                _runningSince = null;
            }
        }

        public void Resume()
        {
            if (IsRunning && !_runningSince.HasValue)
                _runningSince = DateTime.Now;
        }

        public void Finish()
        {
            if (!IsRunning)
                return;
            Pause();
            IsRunning = false;
            OnFinish();
        }

        protected virtual void OnFinish()
        {
        }
    }

    /// <summary>
    /// A stage that moves TotalData units of data: the rate so far (units per second) gives the
    /// time left.
    /// </summary>
    public abstract class DynamicTimedStage : TimedStage
    {
        protected DynamicTimedStage(ulong totalData)
        {
            TotalData = totalData;
        }

        public ulong TotalData { get; set; }

        public ulong DataDone { get; set; }

        public double Rate
        {
            get
            {
                double seconds = Elapsed.TotalSeconds;
                return seconds > 0 ? DataDone / seconds : 0.0;
            }
        }

        public override TimeSpan TimeLeft
        {
            get
            {
                double rate = Rate;
                if (!IsRunning || TotalData <= DataDone || rate <= 0)
                    return TimeSpan.Zero;
                return TimeSpan.FromSeconds((TotalData - DataDone) / rate);
            }
        }
    }

    /// <summary>
    /// A stage of fixed work whose duration is learned: the time left is the learned duration
    /// less the time run, and each finished run moves the learned duration towards its own.
    /// </summary>
    public class LearnedTimedStage : TimedStage
    {
        private const double HistoryWeight = 0.7;
        private readonly string _identifier;

        public LearnedTimedStage(string identifier)
        {
            _identifier = identifier;
            var element = FindElement(XmlRoot);
            double seconds;
            if (element != null && double.TryParse(element.Value, System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out seconds))
                LearnedDuration = TimeSpan.FromSeconds(seconds);
        }

        public TimeSpan LearnedDuration { get; private set; }

        public override TimeSpan TimeLeft
        {
            get
            {
                if (!IsRunning)
                    return LearnedDuration;
                var left = LearnedDuration - Elapsed;
                return left > TimeSpan.Zero ? left : TimeSpan.Zero;
            }
        }

        protected override void OnFinish()
        {
            LearnedDuration = LearnedDuration == TimeSpan.Zero
                ? Elapsed
                : TimeSpan.FromSeconds(LearnedDuration.TotalSeconds * HistoryWeight + Elapsed.TotalSeconds * (1 - HistoryWeight));

            var root = XmlRoot;
            var element = FindElement(root);
            if (element == null)
            {
                element = new XElement("LT", new XAttribute("ID", _identifier));
                root.Add(element);
            }
            element.Value = LearnedDuration.TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture);
            root.Save(FilePath);
        }

        private XElement FindElement(XElement root)
        {
            foreach (var element in root.Elements())
            {
                var id = element.Attribute("ID");
                if (id != null && id.Value == _identifier)
                    return element;
            }
            return null;
        }
    }
}
