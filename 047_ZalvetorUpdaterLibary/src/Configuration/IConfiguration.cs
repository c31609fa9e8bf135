/*
 * The updater's settings: which environment it serves, where the update server is, where it
 * stores what it downloads and how often it checks.
 */
using System;
using Zalvetor.Updater.Common;

namespace Zalvetor.Updater.Libary.Configuration
{
    public interface IConfiguration
    {
        UpdaterProcessType Environment { get; }

        string ServerAddress { get; }

        string RootFolder { get; }

        TimeSpan CheckInterval { get; }
    }
}
