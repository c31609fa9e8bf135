using Exodus.Core.Configuration;
using Xunit;

namespace Exodus.Core.Tests
{
    public class PredefinedParamsTests
    {
        /// <summary>The command-line parameters as the main program hands them on (App: name, value, readParamValueFromNonExistingKey).</summary>
        [Fact]
        public void CollectParameter_GivesThePredefinedContent_AndAnUnknownNameIsRefused()
        {
            PredefinedParams.Instance.Add("/COLLECT", " Text ", readParamValueFromNonExistingKey: true);

            Assert.Equal(PredefinedParamSelectedContentTypes.TextOnly, PredefinedParams.Instance.PredefinedContentTypes());
            Assert.True(PredefinedParams.Instance.Get(PredefinedParams.ParamNameCollect).SkipUi);
            Assert.Throws<InvalidPredefinedParamException>(() => PredefinedParams.Instance.Add("/unknown", "x", readParamValueFromNonExistingKey: false));
        }
    }
}
