namespace Exodus.Core.Features.ConfigurationSettings
{
    /// <summary>
    /// Defines a interface for the configuration settings feature.
    /// </summary>
    public interface IAppFeature
    {
        /// <summary>
        /// Determines whether the feature is enabled.
        /// </summary>
        /// <returns>true is feature is enabled; false otherwise.</returns>
        bool IsEnabled();
    }
}
