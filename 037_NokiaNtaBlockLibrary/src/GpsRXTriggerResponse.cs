/*
 * Response sub-block for the GPS trigger request that adds nothing beyond its type,
 * GpsRXTriggerResponse, and the status and info passed to ResponseSubBlock.
 */
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.Utility;


namespace Nokia.NtaBlockLibrary
{
    public sealed class GpsRXTriggerResponse : ResponseSubBlock
    {

        #region Public Constructors
        //      Constructors

        public GpsRXTriggerResponse() { }

        public GpsRXTriggerResponse(int status, int info)
            : base(status, info)
        { }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GpsRXTriggerResponse; }
        }

        #endregion
    }
}
