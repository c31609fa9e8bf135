/*
 * Response sub-block that reports its type as GpsRXCnoResponse and carries one signed CNO value.
 * It also has the status and info constructor that passes through to ResponseSubBlock.
 */
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.Utility;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    public class GpsRXCnoResponse : ResponseSubBlock
    {

        private short cno;

        #region Public Constructors
        //      Constructors

        public GpsRXCnoResponse() { }

        public GpsRXCnoResponse(int status, int info)
            : base(status, info)
        { }

        /// <summary>
        /// Only CNO is set here. Status and info keep whatever the base default constructor gives
        /// them.
        /// </summary>
        public GpsRXCnoResponse(short cno)
        {
            CNO = cno;
        }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GpsRXCnoResponse; }
        }

        #endregion

        /// <summary>
        /// Uses the Q8 dBm converter for display, the same one that the Q8 levels in the request
        /// blocks use.
        /// </summary>
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public short CNO
        {
            get { return cno; }
            set { cno = value; }
        }
    }
}
