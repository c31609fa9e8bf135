/*
 * Rules for whether a file copy goes ahead, depending on whether the target already exists.
 */
namespace Utilities.DorveTo
{
    public enum CopyOptions
    {
        CopyOnlyIfTargetExists = 0,
        CopyOnlyIfTargetNotExists = 1,
        Overwrite = 2,
    }
}
