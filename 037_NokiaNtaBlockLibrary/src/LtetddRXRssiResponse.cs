using System;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Response to LtetddRxRssiRequest.
    /// </summary>
    public sealed class LtetddRXRssiResponse : LteResponseSubBlock
    {
        /// <summary>
        /// Human readable value of RSSI (Received Signal Strength Indicator) in time-slot #0.
        ///  RSSI includes noise, inter-code interference and useful signal.
        /// Interpreted value = value (Q8)
        /// Available Range: [-127.996, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 rssiSf0;

        /// <summary>
        /// Human readable value of RSSI (Received Signal Strength Indicator) in time-slot #1,
        /// RSSI includes noise, inter-code interference and useful signal.
        /// Interpreted value = value (Q8)
        /// Available Range: [-127.996, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        ///</summary>
        private Int16 rssiSf1;

        /// <summary>
        /// Human readable value of RSSI (Received Signal Strength Indicator) in time-slot #2,
        /// RSSI includes noise, inter-code interference and useful signal.
        /// Interpreted value = value (Q8)
        /// Available Range: [-127.996, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 rssiSf2;

        /// <summary>
        /// Human readable value of RSSI (Received Signal Strength Indicator) in time-slot #3,
        /// RSSI includes noise, inter-code interference and useful signal.
        /// Interpreted value = value (Q8)
        /// Available Range: [-127.996, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 rssiSf3;

        /// <summary>
        /// Human readable value of RSSI (Received Signal Strength Indicator) in time-slot #4,
        /// RSSI includes noise, inter-code interference and useful signal.
        /// Interpreted value = value (Q8)
        /// Available Range: [-127.996, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 rssiSf4;

        /// <summary>
        /// Human readable value of RSSI (Received Signal Strength Indicator) in time-slot #5,
        /// RSSI includes noise, inter-code interference and useful signal.
        /// Interpreted value = value (Q8)
        /// Available Range: [-127.996, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 rssiSf5;

        /// <summary>
        /// Human readable value of RSSI (Received Signal Strength Indicator) in time-slot #6,
        /// RSSI includes noise, inter-code interference and useful signal.
        /// Interpreted value = value (Q8)
        /// Available Range: [-127.996, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 rssiSf6;

        /// <summary>
        /// Human readable value of RSSI (Received Signal Strength Indicator) in time-slot #7,
        /// RSSI includes noise, inter-code interference and useful signal.
        /// Interpreted value = value (Q8)
        /// Available Range: [-127.996, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 rssiSf7;

        /// <summary>
        /// Human readable value of RSSI (Received Signal Strength Indicator) in time-slot #8,
        /// RSSI includes noise, inter-code interference and useful signal.
        /// Interpreted value = value (Q8)
        /// Available Range: [-127.996, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 rssiSf8;

        /// <summary>
        /// Human readable value of RSSI (Received Signal Strength Indicator) in time-slot #9,
        /// RSSI includes noise, inter-code interference and useful signal.
        /// Interpreted value = value (Q8)
        /// Available Range: [-127.996, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 rssiSf9;

        /// <summary>
        /// Default constructor for Serialization.
        /// </summary>
        public LtetddRXRssiResponse()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the class.
        /// Minimum response.
        /// </summary>
        /// <param name="status">Status of the response.</param>
        /// <param name="info">Info of the response.</param>
        public LtetddRXRssiResponse(Int32 status, Int32 info)
            : base(status, info)
        { }

        public LtetddRXRssiResponse(LteBand band,
                                    UInt16 channel,
                                    Int16 rssiSf0,
                                    Int16 rssiSf1,
                                    Int16 rssiSf2,
                                    Int16 rssiSf3,
                                    Int16 rssiSf4,
                                    Int16 rssiSf5,
                                    Int16 rssiSf6,
                                    Int16 rssiSf7,
                                    Int16 rssiSf8,
                                    Int16 rssiSf9,
                                    Int16 info)
                                    : base(band, channel)
        {
            this.RssiSf0 = rssiSf0;
            this.RssiSf1 = rssiSf1;
            this.RssiSf2 = rssiSf2;
            this.RssiSf3 = rssiSf3;
            this.RssiSf4 = rssiSf4;
            this.RssiSf5 = rssiSf5;
            this.RssiSf6 = rssiSf6;
            this.RssiSf7 = rssiSf7;
            this.RssiSf8 = rssiSf8;
            this.RssiSf9 = rssiSf9;
            this.Info = info;
        }
        /// <summary>
        /// Gets the SubBlock type for this subblock.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.LtetddRXRssiResponse; }
        }


        public Int16 RssiSf0  
        {
            get
            {
                return this.rssiSf0;
            }
            set
            {           
                this.rssiSf0 = value;
            }
        }

        public Int16 RssiSf1
        {
            get
            {
                return this.rssiSf1;
            }
            set
            {           
                this.rssiSf1 = value;
            }
        }

        public Int16 RssiSf2
        {
            get
            {
                return this.rssiSf2;
            }
            set
            {
                this.rssiSf2 = value;
            }
        }

        public Int16 RssiSf3
        {
            get
            {
                return this.rssiSf3;
            }
            set
            {           
                this.rssiSf3 = value;
            }
        }

        public Int16 RssiSf4
        {
            get
            {
                return this.rssiSf4;
            }
            set
            {           
                this.rssiSf4 = value;
            }
        }

        public Int16 RssiSf5
        {
            get
            {
                return this.rssiSf5;
            }
            set
            {
                this.rssiSf5 = value;
            }
        }

        public Int16 RssiSf6
        {
            get
            {
                return this.rssiSf6;
            }
            set
            {           
                this.rssiSf6 = value;
            }
        }

        public Int16 RssiSf7
        {
            get
            {
                return this.rssiSf7;
            }
            set
            {           
                this.rssiSf7 = value;
            }
        }

        public Int16 RssiSf8
        {
            get
            {
                return this.rssiSf8;
            }
            set
            {           
                this.rssiSf8 = value;
            }
        }

        public Int16 RssiSf9
        {
            get
            {
                return this.rssiSf9;
            }
            set
            {           
                this.rssiSf9 = value;
            }
        }
    }
}
