/*
 * Reads the device's LED configuration through a CHI user interface session and returns it as a
 * read-only list of LightChannel entries. The session is opened from the injected test connection
 * and initialized. It is released in the finally block whenever it was created, including when the
 * read fails.
 */
namespace Nokia.Antares.Wp8.LightTest
{
    using System.Collections.ObjectModel;

    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.UserInterface;

    [Wp8Contract]
    public sealed class ReadLightChannelsQuery : Query.Query<ReadOnlyCollection<LightChannel>>
    {
        [Dependency]
        internal IChiTest ChiTest;

        protected override ReadOnlyCollection<LightChannel> ExecuteCore()
        {
            var collection = new Collection<LightChannel>();
            IChiUserInterface userInterface = null;

            try
            {
                userInterface = ChiUserInterface.CreateInstance(ChiTest.GetConnection());
                userInterface.Initialize();

                LedChannels result = userInterface.LedConfRead();

                // LedChannelsAmount bounds the loop, and each name and number is taken from the
                // parallel arrays at the same index.
                for (int i = 0; i < result.LedChannelsAmount; i++)
                {
                    collection.Add(
                        new LightChannel { Name = result.LedChannelName[i], Number = (int)result.LedChannel[i] });
                }

                return new ReadOnlyCollection<LightChannel>(collection);
            }
            finally
            {
                if (userInterface != null)
                {
                    userInterface.Release();
                }
            }
        }
    }
}
