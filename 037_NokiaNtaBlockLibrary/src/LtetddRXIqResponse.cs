using System;
using System.Collections.Generic;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Response to LtetddRxIqRequest 
    /// </summary>
    public sealed class LtetddRXIqResponse : LteResponseSubBlock
    {
        /// <summary>
        /// Activity bit mask for each sub frame.
        /// </summary>
        private LteSubFrames radioFrameActivity;

        private List<Int16> i_sf1;

        private List<Int16> q_sf1;

        private List<Int16> i_sf2;

        private List<Int16> q_sf2;

        private List<Int16> i_sf3;

        private List<Int16> q_sf3;

        private List<Int16> i_sf4;

        private List<Int16> q_sf4;

        private List<Int16> i_sf5;

        private List<Int16> q_sf5;

        private List<Int16> i_sf6;

        private List<Int16> q_sf6;

        private List<Int16> i_sf7;

        private List<Int16> q_sf7;

        private List<Int16> i_sf8;

        private List<Int16> q_sf8;

        /// <summary>
        /// Default constructor for Serialization.
        /// </summary>
        public LtetddRXIqResponse()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the class.
        /// Minimum response.
        /// </summary>
        /// <param name="status">Status of the response.</param>
        /// <param name="info">Info of the response.</param>
        public LtetddRXIqResponse(Int32 status, Int32 info)
            : base(status, info)
        { }

        /// <summary>
        /// Any list argument may be null. No length or content check is made, and IQSelect is not
        /// among the parameters.
        /// </summary>
        public LtetddRXIqResponse(LteBand rfBand,
                                   UInt16 channel,
                                   LteSubFrames radioFrameActivity,
                                   List<Int16> i_sf1,
                                   List<Int16> q_sf1,
                                   List<Int16> i_sf2,
                                   List<Int16> q_sf2,
                                   List<Int16> i_sf3,
                                   List<Int16> q_sf3,
                                   List<Int16> i_sf4,
                                   List<Int16> q_sf4,
                                   List<Int16> i_sf5,
                                   List<Int16> q_sf5,
                                   List<Int16> i_sf6,
                                   List<Int16> q_sf6,
                                   List<Int16> i_sf7,
                                   List<Int16> q_sf7,
                                   List<Int16> i_sf8,
                                   List<Int16> q_sf8,
                                   List<Int16> i_sf9,
                                   List<Int16> q_sf9,
                                   List<Int16> i_sf10,
                                   List<Int16> q_sf10)
            : base(rfBand, channel)
        {
            // Each setter writes one field on its own, so the order of these assignments does not
            // matter.
            this.RadioFrameActivity = radioFrameActivity;
            this.I_sf1 = i_sf1;
            this.Q_sf1 = q_sf1;
            this.I_sf2 = i_sf2;
            this.Q_sf2 = q_sf2;
            this.I_sf3 = i_sf3;
            this.Q_sf3 = q_sf3;
            this.I_sf4 = i_sf4;
            this.Q_sf4 = q_sf4;
            this.I_sf5 = i_sf5;
            this.Q_sf5 = q_sf5;
            this.I_sf6 = i_sf6;
            this.Q_sf6 = q_sf6;
            this.I_sf7 = i_sf7;
            this.Q_sf7 = q_sf7;
            this.I_sf8 = i_sf8;
            this.Q_sf8 = q_sf8;
            this.I_sf9 = i_sf9;
            this.Q_sf9 = q_sf9;
            this.I_sf10 = i_sf10;
            this.Q_sf10 = q_sf10;
        }

        /// <summary>
        /// Gets the SubBlock type for this subblock.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            // A fixed tag, the same for every instance whatever its contents.
            get { return SubBlockType.LtetddRXIqResponse; }
        }

        public LteSubFrames RadioFrameActivity
        {
            get
            {
                return this.radioFrameActivity;
            }
            set
            {
                this.radioFrameActivity = value;
            }
        }

        /// <summary>
        /// Gives the sample count of I_sf1 only.
        /// </summary>
        public UInt16 VectorLength
        {
            // A null list gives 0 and a list of 1024 samples gives 1024. The cast to UInt16 keeps
            // only the low 16 bits of the count, so 65536 samples would read as 0.
            get { return (UInt16)(this.i_sf1 == null ? 0 : this.i_sf1.Count); }
        }

        /// <summary>
        /// No constructor here assigns this, so it keeps the enum's zero value unless a caller sets
        /// it.
        /// </summary>
        public IQSelect IQSelect { get; set; }

        public List<Int16> I_sf1
        {
            get
            {
                return this.i_sf1;
            }
            set
            {
                this.i_sf1 = value;
            }
        }

        public List<Int16> I_sf2
        {
            get
            {
                return this.i_sf2;
            }
            set
            {
                this.i_sf2 = value;
            }
        }

        public List<Int16> I_sf3
        {
            get
            {
                return this.i_sf3;
            }
            set
            {
                this.i_sf3 = value;
            }
        }

        public List<Int16> I_sf4
        {
            get
            {
                return this.i_sf4;
            }
            set
            {
                this.i_sf4 = value;
            }
        }

        public List<Int16> I_sf5
        {
            get
            {
                return this.i_sf5;
            }
            set
            {
                this.i_sf5 = value;
            }
        }

        public List<Int16> I_sf6
        {
            get
            {
                return this.i_sf6;
            }
            set
            {
                this.i_sf6 = value;
            }
        }

        public List<Int16> I_sf7
        {
            get
            {
                return this.i_sf7;
            }
            set
            {
                this.i_sf7 = value;
            }
        }

        public List<Int16> I_sf8
        {
            get
            {
                return this.i_sf8;
            }
            set
            {
                this.i_sf8 = value;
            }
        }

        public List<Int16> Q_sf1
        {
            get
            {
                return this.q_sf1;
            }
            set
            {
                this.q_sf1 = value;
            }
        }

        public List<Int16> Q_sf2
        {
            get
            {
                return this.q_sf2;
            }
            set
            {
                this.q_sf2 = value;
            }
        }

        public List<Int16> Q_sf3
        {
            get
            {
                return this.q_sf3;
            }
            set
            {
                this.q_sf3 = value;
            }
        }

        public List<Int16> Q_sf4
        {
            get
            {
                return this.q_sf4;
            }
            set
            {
                this.q_sf4 = value;
            }
        }

        public List<Int16> Q_sf5
        {
            get
            {
                return this.q_sf5;
            }
            set
            {
                this.q_sf5 = value;
            }
        }

        public List<Int16> Q_sf6
        {
            get
            {
                return this.q_sf6;
            }
            set
            {
                this.q_sf6 = value;
            }
        }

        public List<Int16> Q_sf7
        {
            get
            {
                return this.q_sf7;
            }
            set
            {
                this.q_sf7 = value;
            }
        }

        public List<Int16> Q_sf8
        {
            get
            {
                return this.q_sf8;
            }
            set
            {
                this.q_sf8 = value;
            }
        }
        
        /// <summary>
        /// Subframes 9 and 10 keep their lists in implicit backing fields instead of declared
        /// fields. The full constructor still fills them, and the status/info constructor leaves
        /// them null.
        /// </summary>
        public List<Int16> I_sf9 { get; set; }

        public List<Int16> Q_sf9 { get; set; }


        public List<Int16> I_sf10 { get; set; }

        public List<Int16> Q_sf10 { get; set; }
    }
}
