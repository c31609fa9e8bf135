/*
 * Declares an extraction target whose entry paths are prefixed by a settable root.
 */
using Services.Interface;

namespace ArchiveExtractionTarget {
    interface IArchiveExtractionTarget : IExtractionTarget
    {
        string RootPath { get; set; }
    }
}
