/*
 * Names the audio playback outputs and recording inputs, each tied to an explicit numeric value
 * instead of a sequential one.
 */
namespace Nokia.Antares.Wp8.AudioTest
{
    public enum AudioPlayerOutputSource
    {
        Speaker = 0x0001,
        Ihf = 0x0006,
        Headset = 0x0018,
        HeadsetNahj = 0x0060
    }

    public enum AudioRecorderInputSource
    {
        // MIC
        RefMic = 0x0001,
        RefMic2 = 0x0080,
        RefMic3 = 0x0200,

        // HEADSET
        Headset = 0x0002,
        HeadsetNahj = 0x0004
    }
}
