using System.Collections.Generic;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Response sub-block that carries a list of 16-bit data words.
    /// </summary>
    public abstract class ResponseSubBlockData : ResponseSubBlock
    {
        private List<ushort> data = new List<ushort>();

        protected ResponseSubBlockData()
        {
        }

        protected ResponseSubBlockData(List<ushort> data)
        {
            this.Data = data;
        }

        protected ResponseSubBlockData(int status, int info)
            : base(status, info)
        {
        }

        protected ResponseSubBlockData(int status, int info, List<ushort> data)
            : base(status, info)
        {
            this.Data = data;
        }

        public List<ushort> Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
