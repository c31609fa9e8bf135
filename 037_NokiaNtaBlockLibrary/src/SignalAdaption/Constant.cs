namespace Nokia.NtaBlockLibrary.SignalAdaption
{
    /// <summary>
    /// Constants used for calculations of SignalAdaption
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// Offset Frequency for GSM RX [Hz]
        /// </summary>
        public static double gsmRxOffsetFrequency_Hz = 67710; // receiver offset frequency is 67.710 kHz

        /// <summary>
        /// Frame time for GSM [second]
        /// </summary>
        public static double gsmFrameTimeSec = 0.004615384615384616;

        /// <summary>
        /// Slot time for GSM [second]
        /// </summary>
        public static double gsmSlotTimeSec = 0.0005769230769230770;

        /// <summary>
        /// Symbol time for GSM [second]
        /// </summary>
        public static double gsmSymbolTimeSec = 0.0000036923076923076925;

        
        /// <summary>
        /// Offset Frequency for CDMA RX [Hz] 
        /// </summary>
        public static double cdmaRxOffsetFrequency_Hz = 0; //no offset for  cdma receiver
    
        /// <summary>
        /// Frame Time for CDMA [ms]
        /// </summary>
        public static double cdmaFrameTimeSec_ms = 20; // 20 ms for Tx and Rx

        /// <summary>
        /// Chip time for CDMA
        /// </summary>
        public static double cdmaChipTimeSec = 0.0000008138020833333334; // calculations in excel.


        /// <summary>
        /// Offset frequency for WCDMA [Hz]
        /// </summary>
        public static double wcdmaRxOffsetFrequency_Hz = 0; //no offset for  wcdma receiver

        /// <summary>
        /// Time slot in chips for WCDMA
        /// </summary>
        public static uint wcdmaTimeSlotInChips = 2560;

        /// <summary>
        /// Frame time for WCDMA [s]
        /// </summary>
        public static double wcdmaFrameTimeSec = 0.01; //15slots/T1.52_09pdf

        /// <summary>
        /// Slot time for WCDMA [s]
        /// </summary>
        public static double wcdmaSlotTimeSec = 0.0006666666666666666; // 1/1500s / T1.52_09pdf

        /// <summary>
        /// Chip time for WCDMA [s]
        /// </summary>
        public static double wcdmaChipTimeSec = 0.0000002604166666666667; //1/3840000s / T1.52_09pdf
        
        /// <summary>
        /// Offset frequency for TDSCDMA [Hz]
        /// </summary>
        public static double tdscdmaRxOffsetFrequency_Hz = 0;

        /// <summary>
        /// Sub - Frame time for TDSCDMA [s]
        /// </summary>
        public static double tdscdmaSubFrameTimeSec = 0.005;

        /// <summary>
        /// Frame time for TDSCDMA [s]
        /// </summary>
        public static double tdscdmaFrameTimeSec = 0.01;

        /// <summary>
        /// Slot time for TDSCDMA [s]
        /// </summary>
        public static double tdscdmaSlotTimeSec = 0.000675;

        /// <summary>
        /// Chip time for TDSCDMA [s]
        /// </summary>
        public static double tdscdmaChipTimeSec = 0.00000078125;

        /// <summary>
        /// 3 special slots time for TDSCDMA
        /// </summary>
        public static double tdscdma3SpecialSlotsTimeSec = tdscdmaSubFrameTimeSec - (tdscdmaSlotTimeSec * 7);

        /// <summary>
        /// LTE Sample rate [s]
        /// </summary>
        public static double lteSampleRate_ms = 0.00005208333333333334; //0,0520833333333333ms

    }
}
