namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// Absolute and relative power of the upper and lower segment.
    /// </summary>
      public class LteSegmentPower
    {
        public double UpperAbs { get; set; }
        public double UpperRel { get; set; }
        public double LowerAbs { get; set; }
        public double LowerRel { get; set; }
    }
}
