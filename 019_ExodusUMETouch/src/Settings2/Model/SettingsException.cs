/*
 * The base of the errors that a settings action reports to the settings screens, and the error of
 * an action that needs a removable volume when none is connected.
 */
using System;

namespace Exodus.UMETouch.Settings2.Model
{
    [Serializable]
    public class SettingsException : Exception
    {
    }

    [Serializable]
    public class NoRemovableVolumeFoundException : SettingsException
    {
    }
}
