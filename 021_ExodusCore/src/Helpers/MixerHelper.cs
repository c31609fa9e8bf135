/*
 * Mutes or unmutes Windows audio (the default playback device, through the Core Audio endpoint
 * volume) and keeps the user's mute choice with the user's preferences.
 */
using System;
using System.Runtime.InteropServices;
using log4net;

namespace Exodus.Core.Helpers
{
    public class MixerHelper
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(MixerHelper));
        private static readonly Lazy<MixerHelper> _instance = new Lazy<MixerHelper>(() => new MixerHelper());

        public static MixerHelper Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// The saved mute choice.
        /// </summary>
        public static bool IsMuteSetting
        {
            get { return UserPreferences.GetFlag("MuteWindowsAudio", false); }
            set { UserPreferences.SetFlag("MuteWindowsAudio", value); }
        }

        private MixerHelper()
        {
        }

        public void SetMute(bool mute)
        {
            try
            {
                var enumerator = (IMMDeviceEnumerator)new MMDeviceEnumerator();
                IMMDevice device;
                Marshal.ThrowExceptionForHR(enumerator.GetDefaultAudioEndpoint(0 /* eRender */, 1 /* eMultimedia */, out device));
                var iid = typeof(IAudioEndpointVolume).GUID;
                object endpoint;
                Marshal.ThrowExceptionForHR(device.Activate(ref iid, 23 /* CLSCTX_ALL */, IntPtr.Zero, out endpoint));
                var context = Guid.Empty;
                Marshal.ThrowExceptionForHR(((IAudioEndpointVolume)endpoint).SetMute(mute, ref context));
            }
            catch (Exception e)
            {
                _log.Error("Failed to set the audio mute to " + mute, e);
            }
        }

        [ComImport, Guid("BCDE0395-E52F-467C-8E3D-C4579291692E")]
        private class MMDeviceEnumerator
        {
        }

        [ComImport, Guid("A95664D2-9614-4F35-A746-DE8DB63617E6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IMMDeviceEnumerator
        {
            int EnumAudioEndpoints(int dataFlow, int stateMask, out IntPtr devices);
            int GetDefaultAudioEndpoint(int dataFlow, int role, out IMMDevice device);
        }

        [ComImport, Guid("D666063F-1587-4E43-81F1-B948E807363F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IMMDevice
        {
            int Activate(ref Guid iid, int clsCtx, IntPtr activationParams, [MarshalAs(UnmanagedType.IUnknown)] out object instance);
        }

        [ComImport, Guid("5CDF2C82-841E-4546-9722-0CF74078229A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IAudioEndpointVolume
        {
            int RegisterControlChangeNotify(IntPtr notify);
            int UnregisterControlChangeNotify(IntPtr notify);
            int GetChannelCount(out uint channelCount);
            int SetMasterVolumeLevel(float levelDb, ref Guid eventContext);
            int SetMasterVolumeLevelScalar(float level, ref Guid eventContext);
            int GetMasterVolumeLevel(out float levelDb);
            int GetMasterVolumeLevelScalar(out float level);
            int SetChannelVolumeLevel(uint channel, float levelDb, ref Guid eventContext);
            int SetChannelVolumeLevelScalar(uint channel, float level, ref Guid eventContext);
            int GetChannelVolumeLevel(uint channel, out float levelDb);
            int GetChannelVolumeLevelScalar(uint channel, out float level);
            int SetMute([MarshalAs(UnmanagedType.Bool)] bool mute, ref Guid eventContext);
        }
    }
}
