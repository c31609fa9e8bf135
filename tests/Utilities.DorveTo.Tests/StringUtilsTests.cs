using System.Globalization;
using System.Threading;
using Xunit;

namespace Utilities.DorveTo.Tests
{
    public class StringUtilsTests
    {
        [Fact]
        public void GetFromCSV_ReadsDotDecimals_WhateverTheCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(new[] { 1.0, 2.5 }, "1, 2.5".GetFromCSV());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
