using System;

namespace Nokia.NtaBlockLibrary
{
    public sealed class FMRadioRXRssiResponse : ResponseSubBlock
    {
        private short rssi;

        public FMRadioRXRssiResponse() { }

        public FMRadioRXRssiResponse(short rssi)
        {
            RSSI = rssi;
        }

        public FMRadioRXRssiResponse(int status, int info) : base(status, info) { }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXRssiResponse; }
        }


        public override object Clone()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// RSSI value measured in dB
        /// Interpreted value = Value (Q8)
        /// Format: Signed two’s complement
        /// Range: [-128.0; 127.996] dB
        /// Resolution: 0.004 dB
        /// </summary>
        public short RSSI
        {
            get { return rssi; }
            set { rssi = value; }
        }
    }
}
