/*
 * Response sub-block returning two backup battery voltages measured around a tail current
 * measurement in a discharge test, alongside the status and info stored by ResponseSubBlock. Both
 * voltages are raw ushort values with no scaling.
 */
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary
{
    public sealed class EmBackupBatteryDischargeTestResponse : ResponseSubBlock
    {
        private ushort initVoltage;
        private ushort resultVoltage;
       
        public EmBackupBatteryDischargeTestResponse()
            : base()
        {

        }

        /// <summary>
        /// Leaves InitVoltage and ResultVoltage at 0. Use it when a reply reports only status and
        /// info.
        /// </summary>
        public EmBackupBatteryDischargeTestResponse(int status, int info)
            : base(status, info)
        {
            return;
        }

        /// <summary>
        /// Status and info go to the base; the voltages are assigned through the properties
        /// unchanged.
        /// </summary>
        public EmBackupBatteryDischargeTestResponse(int status, int info, ushort initialVoltage, ushort resultVoltage)
            : base(status, info)
        {
            this.InitVoltage = initialVoltage;
            this.ResultVoltage = resultVoltage;
        }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.EmBackupBatteryDischargeTestResponse; }
        }

        /// <summary>
        /// Backup battery voltage before the tail current measurement
        /// </summary>
        public ushort InitVoltage
        {
            get { return this.initVoltage; }
            set { this.initVoltage = value; }
        }

        /// <summary>
        /// Backup battery voltage after the tail current measurement
        /// </summary>
        public ushort ResultVoltage
        {
            get { return this.resultVoltage; }
            set { this.resultVoltage = value; }
        }

        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }

    }
}
