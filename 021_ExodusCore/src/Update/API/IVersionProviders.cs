using System;
using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Update.API
{
    /// <summary>
    /// Provides the installed application version
    /// </summary>
    public interface IVersionProviderApp
    {
        Version GetAppVersion();
    }

    /// <summary>
    /// Provides the installed package version
    /// </summary>
    public interface IVersionProviderPackage
    {
        PackageVersion GetPackageVersion();
    }
}
