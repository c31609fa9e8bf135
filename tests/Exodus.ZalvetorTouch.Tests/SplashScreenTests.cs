using System;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

namespace Exodus.UMETouch.Tests
{
    public class SplashScreenTests
    {
        [Fact]
        public void TheSplashOpensWithAnImage_AndClosesWhenShowSplashIsCleared()
        {
            var splash = new SplashScreen();
            try
            {
                splash.Show();
                Assert.True(splash.Visible);
                Assert.NotNull(splash.BackgroundImage);
                Assert.Equal(splash.BackgroundImage.Size, splash.Size);

                // App.Launch clears the flag; the splash's timer then closes it on its own thread.
                SplashScreen.ShowSplash = false;
                var clock = Stopwatch.StartNew();
                while (!splash.IsDisposed && clock.Elapsed < TimeSpan.FromSeconds(10))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                Assert.True(splash.IsDisposed);
            }
            finally
            {
                if (!splash.IsDisposed) splash.Dispose();
            }
        }
    }
}
