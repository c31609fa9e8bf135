/*
 * Response sub-block with the backup battery voltages before and after a charge test, alongside
 * the status and info kept by ResponseSubBlock. The two-argument constructor serves replies that
 * carry only status and info and leaves both voltages at 0.
 */
using System;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary
{
    public sealed class EmBackupBatteryChargeTestResponse : ResponseSubBlock
    {
        private ushort initialVoltage;
        private ushort resultVoltage;
        
        public EmBackupBatteryChargeTestResponse()
            : base()
        {

        }

        public EmBackupBatteryChargeTestResponse(int status, int info)
            : base(status, info)
        {
            return;
        }

        public EmBackupBatteryChargeTestResponse(int status, int info, UInt16 initialVoltage, UInt16 resultVoltage)
            : base(status, info)
        {
            this.InitialVoltage = initialVoltage;
            this.ResultVoltage = resultVoltage;
        }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.EmBackupBatteryChargeTestResponse; }
        }

        /// <summary>
        /// Backup battery voltage before charging, stored as a raw ushort with no unit scaling
        /// applied here.
        /// </summary>
        public ushort InitialVoltage
        {
            get { return this.initialVoltage; }
            set { this.initialVoltage = value; }
        }

        /// <summary>
        /// Backup battery voltage after charging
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
