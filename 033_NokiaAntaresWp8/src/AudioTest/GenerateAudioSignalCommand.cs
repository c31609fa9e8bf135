/*
 * Makes the phone play a generated tone of a given frequency and volume on a chosen output for a
 * given time, returning once the phone reports the run finished. The constructor stores the four
 * parameters. ExecuteCore opens an NTA2 session through the injected ChiTest with the audio
 * converters and sends one signal-generate request. It checks for TestStarted, then waits for Ok
 * for the play time plus five seconds. The session is released on every exit path, and failures
 * other than the status checks propagate unwrapped.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

using Nokia.Antares;
using Nokia.Antares.Command;
using Nokia.Antares.Wp8;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi.Connectivity;
using Nokia.Chi.Product.Nta2;
using Nokia.Chi.Product.Nta2.Nokia.Nta2.IsiAdaptation.Converter;
using Nokia.Chi.Product.Nta2.Nokia.IsiAdaptation.Conversions;

using Nokia.NtaBlockLibrary;

namespace Nokia.Antares.Wp8.AudioTest
{
    [Wp8Contract]
    [SuppressMessage(
        "Microsoft.Maintainability", 
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Needed for sending commands to the phone.")]
    public sealed class GenerateAudioSignalCommand : Command.Command
    {
        /// <summary>
        /// The wait limit used below is playTime plus this margin, not this value alone.
        /// </summary>
        private static readonly TimeSpan SendTimeout = TimeSpan.FromMilliseconds(5000);
        private static readonly TimeSpan WaitTimeout = TimeSpan.FromMilliseconds(5000);

        #region Dependencies

        /// <summary>
        /// Gets the capability contract object providing the connection to the phone.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        #endregion

        /// <summary>
        /// Also converted to milliseconds for the request, where the ushort field holds values only
        /// up to 65535 ms.
        /// </summary>
        private readonly TimeSpan playTime;
        private readonly AudioPlayerOutputSource audioPlayerOutputSource;
        private readonly ushort volume;
        private readonly ushort frequency;

        public GenerateAudioSignalCommand(
            AudioPlayerOutputSource audioPlayerOutputSource,
            ushort volume,
            ushort frequency,
            TimeSpan playTime)
        {
            this.playTime = playTime;
            this.audioPlayerOutputSource = audioPlayerOutputSource;
            this.frequency = frequency;
            this.volume = volume;
        }

        protected override void ExecuteCore()
        {
            IChiNta2 chiNta2 = null;
            try
            {
                chiNta2 = ChiNta2.CreateInstance(ChiTest.GetConnection());

                var isiConverter = new IsiConverter();
                isiConverter.AddSubblockConverters(ChiNta2AudioConversions.INta2AudioSubblockConverterConverters);
                isiConverter.AddResponseConverters(ChiNta2AudioConversions.INta2AudioResponseSubblocConverters);
                chiNta2.Initialize(isiConverter);

                var audioSignalGenerateRequest = new AudioSignalGenerateRequest();
                // Maps by numeric value through ushort, so each AudioPlayerOutputSource member
                // must share its number with the intended AudioOutputChannel member.
                audioSignalGenerateRequest.OutputChannel = (AudioOutputChannel)((ushort)this.audioPlayerOutputSource);
                // Gain is fixed at 1000 here; the caller's level goes into the audio point's
                // volume instead.
                audioSignalGenerateRequest.OutputGain = 1000;
                // The cast truncates TotalMilliseconds: 2.5 seconds sends 2500, and 1500.7 ms
                // sends 1500.
                audioSignalGenerateRequest.Time = (ushort)this.playTime.TotalMilliseconds;
                // A single audio point on the stereo-average channel carries the caller's
                // frequency and volume.
                audioSignalGenerateRequest.AudioPoints = new List<AudioPoint>
                    {
                        new AudioPoint(AudioChannel.StereoAverage, this.frequency, this.volume)
                    };

                var sequence = new BlockSequence();
                var blockItem = new BlockItem("AudioRequest", audioSignalGenerateRequest);
                sequence.Items.Add(blockItem);

                var sendResponse = chiNta2.SendSequenceRequest(sequence, SendTimeout);
                var sendReason = (DeviceTestErrorReason)sendResponse.Status;
                // TestStarted is the only accepted send status; any other status becomes the
                // exception reason.
                if (sendReason != DeviceTestErrorReason.TestStarted)
                {
                    throw new DeviceTestResponseException(sendReason, String.Format(
                        "AudioSignalGenerateRequest(SendSequenceRequest): Not OK status received: {0}",
                        sendReason.ToString()));
                }

                // Waits for the tone to finish plus the margin: a 3-second play time gives an
                // 8-second limit.
                var waitResponse = chiNta2.WaitForResults(this.playTime + WaitTimeout);
                if (waitResponse.Status != (uint)DeviceTestErrorReason.Ok)
                {
                    sendReason = (DeviceTestErrorReason)waitResponse.Status;
                    throw new DeviceTestResponseException(sendReason, String.Format(
                        "AudioSignalGenerateRequest(WaitForResults): Not OK status received: {0}",
                        sendReason.ToString()));
                }
            }
            finally
            {
                if (chiNta2 != null)
                {
                    chiNta2.Release();
                }
            }
        }
    }
}
