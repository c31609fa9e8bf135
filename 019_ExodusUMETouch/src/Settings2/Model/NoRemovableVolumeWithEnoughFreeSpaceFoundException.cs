/*
 * Exception raised as a settings error when no removable volume has enough free space, carrying
 * the space that was required.
 */
using System;

namespace Exodus.UMETouch.Settings2.Model
{
  [Serializable]
  public class NoRemovableVolumeWithEnoughFreeSpaceFoundException : SettingsException
  {
    /// <summary>
    /// The required amount is kept only in RequiredSpace; no message is passed to the base.
    /// </summary>
    public NoRemovableVolumeWithEnoughFreeSpaceFoundException(long requiredSpace)
    {
      RequiredSpace = requiredSpace;
    }

    /// <summary>
    /// Gets the required space to extract the device selected.
    /// </summary>
    public long RequiredSpace { get; private set; }
  }
}
