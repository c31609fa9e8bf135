using System;
using System.Linq;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// PhoneInterface is used by the RF Codec to call Nta functionality
    /// </summary>
    public class PhoneInterface
    {
        /// <summary>
        /// Convert the sub blocks of a block request into DSS sub blocks.
        /// </summary>
        /// <param name="block">Block of sub blocks to send to Phone</param>
        public void NtaBlockRequest(BlockSequence block)
        {
            // Create a new Block
            DssBlock dssBlock = new DssBlock();

            // Parse the Block
            // Convert from NtaBlockLibrary to DSS/DWP Block compatible entries.
            foreach (BlockItem bi in block.Items)
            {
                SubBlock sub = bi.SubBlock;
                DssSubBlock dssSubBlock = ConvertSubBlock(sub);

                dssBlock.AddSubBlock(dssSubBlock);
            }
        }

        /// <summary>
        /// Convert subblock from NtaBlockLibrary format to DssSubBlock format
        /// </summary>
        /// <param name="subBlock">Nta specific subclock</param>
        /// <returns>DSS specific subblock</returns>
        private static DssSubBlock ConvertSubBlock(SubBlock subBlock)
        {
            DssSubBlock dssSubBlock = null;

            switch (subBlock.SubBlockType)
            {
                case SubBlockType.GsmRXAfcCalibRequest:

                    dssSubBlock = ConvertGsmRXAfcCalibSubBlock(subBlock);
                    break;

                case SubBlockType.AudioSignalGenerateRequest:
                    break;

                case SubBlockType.GsmRXGainCalibRequest:
                    break;

                case SubBlockType.GsmRXRssiRequest:
                    break;

                case SubBlockType.GsmRXSyncRequest:
                    break;

                case SubBlockType.GsmTXDacRequest:
                    break;

                case SubBlockType.TdScdmaRXGainCalibRequest:
                    break;

                case SubBlockType.TdScdmaRXSyncRequest:
                    break;

                default:
                    break;
            }

            return dssSubBlock;
        }

        /// <summary>
        /// Convert subblock from NtaBlockLibrary format to DssSubBlock format
        ///
        /// NOTE: Not implemented yet
        /// </summary>
        /// <param name="subBlock">Nta specific subclock</param>
        /// <returns>DSS specific subblock</returns>
        private static DssSubBlock ConvertGsmRXAfcCalibSubBlock(SubBlock subBlock)
        {
            DssSubBlock dssSubBlock = null;

            return dssSubBlock;
        }
    }
}
