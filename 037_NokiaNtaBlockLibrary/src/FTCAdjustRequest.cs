/*
 * Request sub-block carrying an RF system and a frame adjust counter, where the allowed counter
 * range depends on the system. Both setters check the pair through CheckFTCValue, so an object
 * only holds a counter that is in range for its current system. Changing System re-checks the
 * stored counter, and changing FTC checks against the stored System. The two-argument constructor
 * sets System first, while the counter is still 0, and then sets the counter.
 */
using System;
using System.ComponentModel;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [TypeConverter(typeof(PropertySorter))]
    public sealed class FTCAdjustRequest : SubBlock
    {
        [NonSerialized]
        private RFMode system;

        private ushort ftc;

        [PropertyOrder(1)]
        [Description("RF System : GSM, WCDMA, TDSCDMA, LTE, CDMA2K")]
        public RFMode System
        {
            get { return this.system; }
            // The check uses the new system with the old counter. Switching to LTE while FTC is
            // 3000 throws and leaves System unchanged.
            set
            {
                CheckFTCValue(value, this.ftc);
                this.system = value;
            }
        }
        
        [PropertyOrder(2)]
        [Description("Frame adjust counter \n" +
                     "GSM: values can be between 0 - 4999 \n" +
                     "WCDMA: values can be between 0 - 38399 \n" +
                     "TDSCDMA: values can be between 0 - 6399 \n" +
                     "LTE: values can be between 0 - 1920 \n" +
                     " CDMA2K : values can be between 0 - 24576")]
        public ushort FTC
        {
            get { return this.ftc; }
            set { this.ftc = CheckFTCValue(system, value); }
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return Nokia.NtaBlockLibrary.SubBlockType.FTCAdjustRequest; }
        }
        public FTCAdjustRequest() { }
        public FTCAdjustRequest(RFMode system, ushort ftc)
        {
            this.System = system;
            this.FTC = ftc;
        }

        /// <summary>
        /// Returns the counter unchanged if it lies between 0 and the system's maximum; otherwise
        /// it throws NtaBlockException. For example, 5000 is rejected for GSM (limit 4999) but
        /// accepted for WCDMA (limit 38399). A system outside the five listed modes always throws,
        /// whatever the counter.
        /// </summary>
        private ushort CheckFTCValue(RFMode system, ushort ftc)
        {
            switch (system)
            {
                case RFMode.GSM:
                    if (0 <= ftc && ftc <= 4999)
                        return ftc;
                    else
                        throw new NtaBlockException(String.Format("invalid channel={0} in system={1}", ftc, system.ToString()));
                case RFMode.WCDMA:
                    if (0 <= ftc && ftc <= 38399)
                        return ftc;
                    else
                        throw new NtaBlockException(String.Format("invalid channel={0} in system={1}", ftc, system.ToString()));
                case RFMode.TDSCDMA:
                    if (0 <= ftc && ftc <= 6399)
                        return ftc;
                    else
                        throw new NtaBlockException(String.Format("invalid channel={0} in system={1}", ftc, system.ToString()));
                case RFMode.LTE:
                    if (0 <= ftc && ftc <= 1920)
                        return ftc;
                    else
                        throw new NtaBlockException(String.Format("invalid channel={0} in system={1}", ftc, system.ToString()));
                case RFMode.CDMA2K:
                    if (0 <= ftc && ftc <= 24576)
                        return ftc;
                    else
                        throw new NtaBlockException(String.Format("invalid channel={0} in system={1}", ftc, system.ToString()));
                default:
                    throw new NtaBlockException(String.Format("invalid system={0}", system.ToString()));
            }
        }

    }
}
