using System.Collections.Generic;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.Utility;


namespace Nokia.NtaBlockLibrary
{
    public sealed class LteRXIqResponse : LteResponseSubBlock
    {
        /// <summary>
        /// Starts as the zero value of LteSubFrames.
        /// </summary>
        private LteSubFrames sFActivity = new LteSubFrames();
        /// <summary>
        /// Null means no samples were given for that subframe. Every list field below follows the
        /// same rule.
        /// </summary>
        private List<short> i_sf1 = null;
        private List<short> q_sf1 = null;
        private List<short> i_sf2 = null;
        private List<short> q_sf2 = null;
        private List<short> i_sf3 = null;
        private List<short> q_sf3 = null;
        private List<short> i_sf4 = null;
        private List<short> q_sf4 = null;
        private List<short> i_sf5 = null;
        private List<short> q_sf5 = null;
        private List<short> i_sf6 = null;
        private List<short> q_sf6 = null;
        private List<short> i_sf7 = null;
        private List<short> q_sf7 = null;
        private List<short> i_sf8 = null;
        private List<short> q_sf8 = null;

        #region Public Constructors
        //      Constructors

        public LteRXIqResponse() { }

        public LteRXIqResponse(int status, int info)
            : base(status, info)
        { }

        /// <summary>
        /// Each list is stored by reference exactly as passed, with no length or null checks.
        /// IQSelect is not set here and keeps its default.
        /// </summary>
        public LteRXIqResponse(LteBand rfBand, ushort channel, LteSubFrames sFActivity,
                               List<short> i_sf1, List<short> q_sf1,
                               List<short> i_sf2, List<short> q_sf2,
                               List<short> i_sf3, List<short> q_sf3,
                               List<short> i_sf4, List<short> q_sf4,
                               List<short> i_sf5, List<short> q_sf5,
                               List<short> i_sf6, List<short> q_sf6,
                               List<short> i_sf7, List<short> q_sf7,
                               List<short> i_sf8, List<short> q_sf8,
                               List<short> i_sf9, List<short> q_sf9,
                               List<short> i_sf10, List<short> q_sf10)
            : base(rfBand, channel)
        {
            // The mask is taken as given. Nothing here ties its bits to which lists are non-null.
            SFActivity = sFActivity;
            I_sf1 = i_sf1;
            Q_sf1 = q_sf1;
            I_sf2 = i_sf2;
            Q_sf2 = q_sf2;
            I_sf3 = i_sf3;
            Q_sf3 = q_sf3;
            I_sf4 = i_sf4;
            Q_sf4 = q_sf4;
            I_sf5 = i_sf5;
            Q_sf5 = q_sf5;
            I_sf6 = i_sf6;
            Q_sf6 = q_sf6;
            I_sf7 = i_sf7;
            Q_sf7 = q_sf7;
            I_sf8 = i_sf8;
            Q_sf8 = q_sf8;
            // Pairs 9 and 10 go to auto-properties rather than fields, but they behave the same
            // way.
            I_sf9 = i_sf9;
            Q_sf9 = q_sf9;
            I_sf10 = i_sf10;
            Q_sf10 = q_sf10;
        }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.LteRXIqResponse; }
        }

        #endregion

        public LteSubFrames SFActivity
        {
            get { return sFActivity; }
            set { sFActivity = value; }
        }


        /// <summary>
        /// Gives 0 when I_sf1 is null and its Count otherwise. For example, 1920 samples give 1920.
        /// The cast wraps above 65535, so 65536 samples would read as 0. The other lists are not
        /// checked.
        /// </summary>
        public ushort VectorLength
        {
            get { return (ushort)(i_sf1 == null ? 0 : i_sf1.Count); }
        }

        /// <summary>
        /// No constructor sets this, so it stays at the enum's zero value unless a caller assigns
        /// it.
        /// </summary>
        public IQSelect IQSelect { get; set; }

        public List<short> I_sf1
        {
            get { return i_sf1; }
            set { i_sf1 = value; }

        }
        public List<short> I_sf2
        {
            get { return i_sf2; }
            set { i_sf2 = value; }

        }
        public List<short> I_sf3
        {
            get { return i_sf3; }
            set { i_sf3 = value; }

        }
        public List<short> I_sf4
        {
            get { return i_sf4; }
            set { i_sf4 = value; }

        }
        public List<short> I_sf5
        {
            get { return i_sf5; }
            set { i_sf5 = value; }

        }
        public List<short> I_sf6
        {
            get { return i_sf6; }
            set { i_sf6 = value; }

        }
        public List<short> I_sf7
        {
            get { return i_sf7; }
            set { i_sf7 = value; }

        }
        public List<short> I_sf8
        {
            get { return i_sf8; }
            set { i_sf8 = value; }

        }
        public List<short> Q_sf1
        {
            get { return q_sf1; }
            set { q_sf1 = value; }

        }
        public List<short> Q_sf2
        {
            get { return q_sf2; }
            set { q_sf2 = value; }

        }
        public List<short> Q_sf3
        {
            get { return q_sf3; }
            set { q_sf3 = value; }

        }
        public List<short> Q_sf4
        {
            get { return q_sf4; }
            set { q_sf4 = value; }

        }
        public List<short> Q_sf5
        {
            get { return q_sf5; }
            set { q_sf5 = value; }

        }
        public List<short> Q_sf6
        {
            get { return q_sf6; }
            set { q_sf6 = value; }

        }
        public List<short> Q_sf7
        {
            get { return q_sf7; }
            set { q_sf7 = value; }

        }
        public List<short> Q_sf8
        {
            get { return q_sf8; }
            set { q_sf8 = value; }

        }
        /// <summary>
        /// Auto-properties that start as null and are not covered by VectorLength.
        /// </summary>
        public List<short> I_sf9 { get; set; }
        public List<short> Q_sf9 { get; set; }
        public List<short> I_sf10 { get; set; }
        public List<short> Q_sf10 { get; set; }
    }
}
