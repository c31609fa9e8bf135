using System;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// The InformationSubBlock SubBlock LIB_INSTRUMENT_MODEL
    /// </summary>
    public sealed class InformationSubBlock : SubBlock
    {

        #region Initialization

        /// <summary>
        /// Default constructor having no parameters. Used at deserialization.
        /// </summary>
        public InformationSubBlock()
        {
        }

        /// <summary>
        /// Constructor that initializes all member variables.
        /// </summary>
        /// <param name="numberOfSubBlocks">Number of subblocks</param>
        /// <param name="dataSize">Length of datasize</param>
        /// <param name="debugData">Debufdata</param>
        /// <param name="subBlocks">Array of additional subblocks</param>
        public InformationSubBlock(UInt16 numberOfSubBlocks, UInt16 dataSize, string debugData, byte[] subBlocks)
        {
            this.NumberOfSubBlocks = numberOfSubBlocks;
            this.DataSize = dataSize;
            this.DebugData = debugData;
            this.SubBlocks = subBlocks;
        }       

        #endregion

        #region Public members and properties

        /// <summary>
        /// InformationSubBlock subblock SubBlockType
        /// </summary>
        /// <value>SubBlockType.InformationSubBlock</value>
        public override Nokia.NtaBlockLibrary.SubBlockType SubBlockType
        {
            get { return Nokia.NtaBlockLibrary.SubBlockType.InformationSubBlock; }
        }

        /// <summary>
        /// Clone the current subblock.
        /// </summary>
        /// <returns>A cloned instance of the subblock.</returns>
        public override object Clone()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Gets or sets the number of subblocks.
        /// </summary>
        public UInt16 NumberOfSubBlocks
        {
            get
            {
                return numberOfSubBlocks;
            }
            set
            {
                if (value > 2) throw new System.NotSupportedException("Number of SubBlocks can not be more than 2.");
                numberOfSubBlocks = value;
            }
        }

        /// <summary>
        /// Gets or sets the datasize.
        /// </summary>
        public UInt16 DataSize
        {
            get { return dataSize; }
            set { dataSize = value; }
        }
        
        /// <summary>
        /// Gets or sets the debugdata.
        /// </summary>
        public string DebugData
        {
            get { return debugData; }
            set { debugData = value; }
        }

        /// <summary>
        /// Gets or sets the array of subblocks.
        /// </summary>
        public byte[] SubBlocks
        {
            get { return subBlocks; }
            set { subBlocks = value; }
        }       
        #endregion

        #region Private member variables

        private UInt16 numberOfSubBlocks;
        private UInt16 dataSize;
        private string debugData;
        private byte[] subBlocks = new byte[0];

        #endregion
    }
}
