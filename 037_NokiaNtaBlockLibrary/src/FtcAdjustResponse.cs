/*
 * Response sub-block for an FTC adjust that carries only the status and info held by
 * ResponseSubBlock and identifies itself as SubBlockType.FTCAdjustResponse.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary
{
    [System.Serializable()]
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public sealed class FTCAdjustResponse: ResponseSubBlock
    {
        public FTCAdjustResponse()
            : base()
        {
        }

        public FTCAdjustResponse(int status, int info)
            : base(status, info)
        {
        }

        public override SubBlockType SubBlockType
        {
            get { return (SubBlockType.FTCAdjustResponse); }
        }

    }
}
