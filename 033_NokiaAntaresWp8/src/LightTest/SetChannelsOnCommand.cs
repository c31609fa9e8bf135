/*
 * Switches on the LEDs for a given set of light channels. The channel numbers are folded into one
 * bitmask, which is sent together with the value 100 in a single LedControlOn call. An empty mask
 * raises InvalidOperationException before anything is sent, and the CHI session is released in
 * finally.
 */
namespace Nokia.Antares.Wp8.LightTest
{
    using System;
    using System.Collections.ObjectModel;

    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.UserInterface;

    [Wp8Contract]
    public sealed class SetChannelsOnCommand : Command.Command
    {
        [Dependency]
        internal IChiTest ChiTest;

        private readonly ReadOnlyCollection<LightChannel> lightChannels;

        public SetChannelsOnCommand(ReadOnlyCollection<LightChannel> channels)
        {
            lightChannels = channels;
        }

        protected override void ExecuteCore()
        {
            IChiUserInterface userInterface = null;

            try
            {
                userInterface = ChiUserInterface.CreateInstance(ChiTest.GetConnection());
                userInterface.Initialize();

                var bitMask = CreateBitmask();

                // An empty channel list yields 0, so this also rejects a device that reported no
                // channels at all.
                if (bitMask == 0)
                {
                    throw new InvalidOperationException("Could not create bitmask from light channels.");
                }

                userInterface.LedControlOn(bitMask, 100);
            }
            finally
            {
                if (userInterface != null)
                {
                    userInterface.Release();
                }
            }
        }

        private uint CreateBitmask()
        {
            uint bitMask = 0;

            foreach (var lightChannel in lightChannels)
            {
                // Channel numbers are 1-based, so channels 1 and 3 give 1 + 4 = 5.
                int channelNumber = (1 << (lightChannel.Number - 1));
                bitMask += (uint)channelNumber;
            }

            return bitMask;
        }
    }
}
